/*
 * While enabled, repeatedly spawns a Fish at this position and throws it right and upward.
 */
using UnityEngine;

public class SpawnFish : MonoBehaviour
{
    // Use this for initialization
    void OnEnable()
    {
        // The first delay and the repeat interval are each a random 5.00 to 9.99 seconds, chosen
        // once per enable.
        InvokeRepeating("Spawn", Random.Range(500, 1000) / 100f, Random.Range(500, 1000) / 100f);
    }

    void OnDisable()
    {
        CancelInvoke("Spawn");
    }

    public void Spawn()
    {
        var fish = Singleton<GameData>.Instance.Fish.Spawn(transform.position);
        fish.GetComponent<Rigidbody2D>().AddForce(new Vector2(200, Random.Range(200, 300)));
    }
}
