/*
 * Turns a moving fish to face its direction of travel and recycles it on touching "Bottom".
 * KillMonster awards FishScore once per enable and stops its body.
 */
using UnityEngine;
public class Fish : MonoBehaviour
{

    public Vector3 _oldPos;
    public Vector3 _angle;

    public bool _live;
    void OnEnable()
    {
        _live = true;
    }

    void Start()
    {
    }

    void Update()
    {
        // The heading is the angle of the last frame's movement: a move of (1,1) gives 45 degrees.
        // A zero result, as when the fish is still or moves straight right, keeps the previous
        // rotation.
        _angle.z = Mathf.Atan2(transform.position.y - _oldPos.y, transform.position.x - _oldPos.x) * Mathf.Rad2Deg;
        if (_angle.z != 0)
        {
            transform.eulerAngles = _angle;
        }
        _oldPos = transform.position;
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag =="Bottom")
        {
            gameObject.Recycle();
        }
    }

    public void KillMonster()
    {
        if (_live)
        {
            _live = false;
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.FishScore, false);

            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
}
