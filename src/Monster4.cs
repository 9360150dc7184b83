/*
 * A pop-up hazard. It sits frozen until the first "Active" contact, then loops: hidden for 1.6 s,
 * then shown for 2.7 s. While a Player is inside its trigger, each show keeps the sprite and box
 * off for that round. KillMonster stops both timers before recycling.
 */
using UnityEngine;

public class Monster4 : MonoBehaviour
{
    public BoxCollider2D Box;
    public SpriteRenderer Render;
    public Animator Ani;
    public bool Active;
    public bool NoneActive;

    public void OnEnable()
    {
        NoneActive = true;
        // The animator is frozen until activation sets its speed back to 1.
        Ani.speed = 0;
    }
    public void KillMonster()
    {
        CancelInvoke("ShowMonster");
        CancelInvoke("HideMonster");
        gameObject.Recycle();
    }
    public void HideMonster()
    {
        Render.enabled = false;
        Box.enabled = false;
        CancelInvoke("ShowMonster");
        // The hidden period totals 1.6 s.
        Invoke("ShowMonster", 0.8f+0.5f+0.3f);
    }

    public void ShowMonster()
    {
        Ani.Play(0);
        // The loop keeps running even while the Player blocks the show; only visibility and
        // collision are skipped.
        if (!Active)
        {
            Box.enabled = true;
            Render.enabled = true;
        }

        CancelInvoke("HideMonster");
        Invoke("HideMonster", 2.7f);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Active = true;
        }
        
        else if (collision.tag == "Active" && NoneActive)
        {
            Ani.speed = 1;
            NoneActive = false;
            HideMonster();
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Active = false;
        }
    }
}
