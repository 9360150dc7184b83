/*
 * A monster that stomps cycle through states. The first stomp stops it, sets IsCicle and plays
 * "Die2". The next stomp launches it away from the player at Faster speed (IsCicleMove), spinning
 * its sprite, bouncing off Ground and knocking out any active monster it touches. A stomp while it
 * is moving stops it again. Every stomp calls the player's StompJump.
 */
using UnityEngine;

public class Monster3 : Monster
{
    public bool IsCicle;
    public bool IsCicleMove;

    /// <summary>
    /// Only the magnitude 4.2 is kept; the sign is set at launch and on each Ground bounce.
    /// </summary>
    public Vector2 Faster = new Vector2(4.2f, 0);

    /// <summary>
    /// Added to the z angle every frame, so the spin rate depends on frame rate.
    /// </summary>
    Vector3 _speed = new Vector3(0, 0, 11);
    public override void OnEnable()
    {
        IsCicle = false;
        IsCicleMove = false;
        GetComponentInChildren<CircleCollider2D>().enabled = true;
        base.OnEnable();
    }
    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        // Once stopped, base walking is skipped for good, and only the launched motion below moves
        // it.
        if (!IsCicle)
        {
            base.Update();
        }

        if (IsCicleMove)
        {
            
            Faster.y = _rigd.velocity.y;
            _rigd.velocity = Faster;

            // Spin direction follows actual velocity: moving left adds 11 degrees per frame, and
            // moving right subtracts 11.
            if (_rigd.velocity.x < 0)
            {
                Animation.eulerAngles += _speed;
            }
            else
            {
                Animation.eulerAngles -= _speed;
            }
        }
    }

    public override void OnTriggerEnter2D(Collider2D coll)
    {
        // While launched, base trigger handling (turning, "Bottom", "CenterUp", "Active") is
        // skipped.
        if (!IsCicleMove)
        {
            base.OnTriggerEnter2D(coll);
        }

        if (IsCicle && IsCicleMove)
        {
            if (coll.tag == "Mons")
            {
                // Only monsters already active are knocked out, and they go through their
                // bullet-kill path.
                if (coll.GetComponent<Monster>().IsActive)
                {
                    coll.GetComponent<Monster>().BulletKillMonster();
                }
            }

            if (coll.tag == "Ground")
            {
                // Same flip rule as the base class, but an x scale of exactly zero matches neither
                // branch and leaves the direction unchanged.
                if (Animation.localScale.x > 0)
                {
                    Faster.x = -Mathf.Abs(Faster.x);
                    Animation.localScale = Singleton<GameData>.Instance.ScaleLeft;
                }
                else if (Animation.localScale.x < 0)
                {
                    Faster.x = Mathf.Abs(Faster.x);
                    Animation.localScale = Singleton<GameData>.Instance.ScaleRight;
                }
            }
        }
    }

    public override void OnTriggerExit2D(Collider2D coll)
    {
        // Only a launched monster is recycled on leaving "Active", and it is removed from
        // MonsterMay without checking isMay.
        if (IsCicleMove)
        {
            if (coll.tag == "Active")
            {
                
                Singleton<GameData>.Instance.MonsterMay.Remove(gameObject);
                gameObject.Recycle();
            }
        }
    }

    public override void BulletKillMonster()
    {
        // Score only while alive; the base method repeats the same check.
        if (IsLife)
        {
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.Monster3Score);
        }
        base.BulletKillMonster();
    }
    public override void MonsterDie()
    {
        // The first branch runs once per enable; after that, stomps alternate between the launch
        // branch and the stop branch.
        if (!IsCicle)
        {
            IsCicle = true;
            GetComponentInChildren<Animator>().Play("Die2");
            _rigd.velocity = Vector2.zero;
            CanAttack = false;
            Singleton<GameController>.Instance.Player.StompJump();
        }
        else if (IsCicleMove)
        {
            
            Singleton<GameController>.Instance.Player.StompJump();
            IsCicleMove = false;
            _rigd.velocity = Vector2.zero;
            GetComponentInChildren<Animator>().Play("Die2");
            CanAttack = false;
        }
        else
        {
            Singleton<GameController>.Instance.Player.StompJump();
            // Launches away from the player: with the player at x 5 and the monster at x 3,
            // Faster.x becomes -4.2 with ScaleLeft.
            if (Singleton<GameController>.Instance.Player.transform.position.x > transform.position.x)
            {
                Faster.x = -Mathf.Abs(Faster.x);
                Animation.localScale = Singleton<GameData>.Instance.ScaleLeft;
            }
            else
            {
                Faster.x = Mathf.Abs(Faster.x);
                Animation.localScale = Singleton<GameData>.Instance.ScaleRight;
            }

            IsCicleMove = true;
            CancelInvoke("SetAttack");
            // CanAttack, false since the last stop, returns after two frame durations (about 0.033
            // s at 60 fps); cancelling first keeps only one call queued.
            Invoke("SetAttack", Time.deltaTime * 2);
        }
    }

    public void SetAttack()
    {
        CanAttack = true;
    }
}
