/*
 * Fires EnemyBullet from the Ngoi point 1 second after an "Active"-tagged collider enters its
 * trigger, then every 3 seconds while it stays, and stops when that collider exits or the object
 * is disabled.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Transform Ngoi;

    private void OnDisable()
    {
        CancelInvoke("Attack");
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Active")
        {
            // Cancelling first keeps repeated entries from stacking several schedules.
            CancelInvoke("Attack");
            InvokeRepeating("Attack", 1, 3);
        }
    }

    public void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Active")
        {
            CancelInvoke("Attack");
        }
    }

    private void Attack()
    {
		Singleton<GameData>.Instance.EnemyBullet.Spawn (Ngoi.position).transform.SetParent(Singleton<GameController>.Instance.transform);
    }
}
