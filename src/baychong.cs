/*
 * Reacts to 2D collisions by checking whether the other collider is tagged Player.
 */
using UnityEngine;

public class baychong : MonoBehaviour
{
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
        }
    }
}
