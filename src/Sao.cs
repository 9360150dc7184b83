/*
 * Controls a 2D physics object that is pushed right each time it is enabled, has its upward speed
 * capped, and turns to face its horizontal direction. KillMonster turns off both colliders, pops
 * it upward and flips it upside down so it falls away.
 */
using UnityEngine;

public class Sao : MonoBehaviour
{
    private bool isLive = true;

    // Use this for initialization
    void OnEnable()
    {
        // Abs on y undoes the upside-down flip that KillMonster leaves, so the object is upright
        // when enabled again.
        transform.localScale = new Vector3(transform.localScale.x, Mathf.Abs(transform.localScale.y));
        GetComponent<Rigidbody2D>().AddForce(new Vector2(100, 0));
        GetComponent<BoxCollider2D>().enabled = true;
        transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        isLive = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLive)
            return;

        // Caps rising speed at 4; falling speed has no limit.
        if (GetComponent<Rigidbody2D>().velocity.y > 4)
            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 4);
        // Scale is set again every frame, so a velocity of exactly 0 counts as facing left (-1).
        if (GetComponent<Rigidbody2D>().velocity.x > 0)
            transform.localScale = new Vector3(1, 1, 0);
        else
            transform.localScale = new Vector3(-1, 1, 0);
    }

    public void KillMonster()
    {
        isLive = false;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 200));
        transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y);
    }
}
