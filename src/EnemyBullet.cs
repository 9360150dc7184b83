/*
 * Each enable sends the bullet left at 2 units per second with gravity off; KillEnemyBullet turns
 * gravity on and pushes it down with a 300 force.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {

    Rigidbody2D _rigd;

    void Awake()
    {
        _rigd = this.GetComponent<Rigidbody2D>();
    }
    void OnEnable()
    {
        _rigd.gravityScale = 0;

        _rigd.velocity = new Vector2(-2, 0);

        this.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void KillEnemyBullet()
    {
        _rigd.gravityScale = 1;
        _rigd.velocity = Vector2.zero;
        _rigd.AddForce(new Vector2(0,-300));
    }
	
	
}
