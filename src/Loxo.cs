/*
 * Bounces the player who enters while falling or level and above its centre. It plays the child
 * Animator's Jump state, if there is one, and calls LoxoJump.
 */
using UnityEngine;

public class Loxo : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag != "Player")
        {
            return;
        }
        var player = Singleton<GameController>.Instance.Player;
        if (player._rigd.velocity.y <= 0 && player.transform.position.y > transform.position.y)
        {
            var ani = GetComponentInChildren<Animator>();
            if (ani != null)
            {
                ani.Play("Jump");
            }
            player.LoxoJump();
        }
    }
}
