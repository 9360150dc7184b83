/*
 * Moves the projectile fired by Player.Attack and ends it. Each frame it caps upward speed. On
 * contact it either recycles itself on scenery or kills an enemy by tag and then recycles. On
 * disable it leaves GameController's Dans list, which is what lets Attack fire again under its
 * two-bullet limit.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour {

    private Rigidbody2D _rigd;
    // Use this for initialization
    void Start() {
        _rigd = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    public void Update() {
        // Any upward speed above 4.5 is cut to 3, so a bounce at 6 continues at 3.
        if(_rigd.velocity.y>4.5f)
        _rigd.velocity = new Vector2(_rigd.velocity.x,3f);
    }

    void OnDisable()
    {
        // Runs whenever the object is deactivated, so the list stays in step with live bullets.
        Singleton<GameController>.Instance.Dans.Remove(gameObject);
    }

    public void OnTriggerEnter2D(Collider2D collider) {
        // Logs the tag and name of every contact.
        print(collider.tag+collider.name);
        // These scenery tags end the bullet with no effect on the other object.
        if (collider.tag == "Ground" || collider.tag == "Stone" || collider.tag == "Gun" || collider.tag == "S1") {
            gameObject.Recycle();
            return;
        } else if (collider.tag == "Mons") {
            collider.GetComponent<Monster>().BulletKillMonster();
            gameObject.Recycle();
        }   else if (collider.tag == "EnemyBullet") {
            collider.GetComponent<EnemyBullet>().KillEnemyBullet();
            gameObject.Recycle();
        }else if (collider.tag == "Bird") {
            // Both bird tags award Bird1Score here, unlike "Fish", which awards no score in this
            // class.
            Singleton<GameData>.Instance.CreateScoreUp(collider.transform.position, Singleton<GameData>.Instance.Bird1Score, false);
            collider.GetComponent<Bird>().KillMonster();
            gameObject.Recycle();
        } else if (collider.tag == "Bird2") {
            Singleton<GameData>.Instance.CreateScoreUp(collider.transform.position, Singleton<GameData>.Instance.Bird1Score, false);
            collider.GetComponent<Bird2>().KillMonsterByBullet();
            gameObject.Recycle();
        }else if (collider.tag == "Fish") {
            collider.GetComponent<Fish>().KillMonster();
            gameObject.Recycle();
        }  else if (collider.tag == "Keo") {
            SoundController.Instance.PlaySound(SoundTypes.KillMonster);
            Singleton<GameData>.Instance.CreateScoreUp(collider.transform.position, Singleton<GameData>.Instance.KeoScore, false);
            collider.transform.parent.GetComponent<Monster4>().KillMonster();
            gameObject.Recycle();
        } else if (collider.tag == "May") {
            SoundController.Instance.PlaySound(SoundTypes.KillMonster);
            Singleton<GameData>.Instance.CreateScoreUp(collider.transform.position, 500, false);
            collider.transform.parent.GetComponent<May>().KillMay();
            gameObject.Recycle();
        }
    }
    public void OnTriggerExit2D(Collider2D collider) {
        // Leaving a collider tagged "Active" also recycles the bullet.
        if (collider.tag == "Active")
        {
            gameObject.Recycle();
        }
    }
}
