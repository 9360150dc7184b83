/*
 * Moves left at 3 units per second and calls Recycle once it exits an "Active" trigger.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour {

	Vector3 _speed=new Vector2(-3,0);
	
	void Update () {
        transform.position += _speed * Time.deltaTime;
	}

    void OnTriggerExit2D(Collider2D  coll)
    {
        if (coll.tag=="Active")
        {
            gameObject.Recycle();
        }
    }
}
