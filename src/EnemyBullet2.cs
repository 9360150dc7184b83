/*
 * After each enable the bullet rests until it first enters an "Active" trigger, then flies left at
 * 2 units per second without gravity; KillEnemyBullet makes it fall.
 */
using UnityEngine;

public class EnemyBullet2 : MonoBehaviour
{

    public bool isActive;
    Rigidbody2D _rigd;

    void Awake()
    {
        _rigd = this.GetComponent<Rigidbody2D>();
    }
    void OnEnable()
    {
        isActive = false;
        _rigd.velocity = Vector2.zero;
    }

    void Start()
    {
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // isActive stops later "Active" contacts from restarting the flight.
        if (!isActive)
        {
            if (other.tag == "Active")
            {
                isActive = true;
                _rigd.gravityScale = 0;
                _rigd.velocity = new Vector2(-2, 0);
            }
        }
    }

    public void KillEnemyBullet()
    {
        _rigd.gravityScale = 1;
        _rigd.velocity = Vector2.zero;
        _rigd.AddForce(new Vector2(0, -300));
    }


}
