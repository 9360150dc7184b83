/*
 * While an "Active" collider overlaps its trigger, the boss keeps spawning Bullet at its first
 * child's position. Leaving the trigger or disabling the boss stops the firing.
 */
using System;
using UnityEngine;
public class Boss : MonoBehaviour
{

   public GameObject Bullet;
    private void OnEnable()
    {
        transform.GetChild(0).localPosition = Vector2.zero;
    }
   
    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag=="Active")
        {
            // The first shot comes after Range(1,100)/100f seconds; the int range gives 1 to 99,
            // so 0.01 to 0.99 s, then one shot every 2 s.
            InvokeRepeating("Attack", UnityEngine.Random.Range(1,100)/100f,2f);
        }
    }

    public void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Active")
        {
            CancelInvoke("Attack");
        }
    }
    private void OnDisable()
    {
        CancelInvoke("Attack");
    }

    public void Attack()
    {
        GameObject bullet = Bullet.Spawn(transform.GetChild(0).position);
        bullet.transform.SetParent(Singleton<GameController>.Instance.transform);
    }
}
