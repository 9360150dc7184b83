/*
 * Drives a pooled walking enemy through its life. OnEnable resets everything a death changed and
 * leaves the monster idle and facing left. Its first contact with an "Active" trigger starts
 * Update, which pushes it sideways at MoveSpeed. Trigger tags turn it around, recycle it, or kill
 * it. There are two death paths: MonsterDie squashes it in place and recycles it after 0.5 s
 * through EndAnimation, while BulletKillMonster flings it upward, spinning. While isMay is true
 * the object sits in GameData.MonsterMay and must be removed from it before it is recycled.
 */
using UnityEngine;
using DG.Tweening;

public class Monster : MonoBehaviour
{
    public Transform Animation;

    /// <summary>
    /// Gates movement in Update: set only by the first "Active" trigger contact, and cleared on
    /// enable and on either death path.
    /// </summary>
    public bool IsActive;
    public bool CanKill = true;
    public bool IsLife;
    public bool CanAttack;
    /// <summary>
    /// Marks membership in MonsterMay; each death path removes the object and clears this flag so a
    /// later path does not remove it again.
    /// </summary>
    public bool isMay;

    /// <summary>
    /// Only the sign of x is ever changed, through Mathf.Abs, so the inspector magnitude is kept; y
    /// is overwritten every moving frame.
    /// </summary>
    public Vector2 MoveSpeed = new Vector2(2, 0);

    protected Rigidbody2D _rigd;

    public virtual void Awake()
    {
        // Awake runs before OnEnable on the same object, so Animation and _rigd are ready when
        // OnEnable uses them.
        Animation = transform.FindChild("Animation");
        _rigd = GetComponent<Rigidbody2D>();
    }

    public virtual void OnEnable()
    {
        // Pooled objects come back with colliders disabled by a death path, so both are switched
        // back on here.
        GetComponentInChildren<CircleCollider2D>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        // Restores the rotation freeze that BulletKillMonster removes.
        _rigd.constraints = RigidbodyConstraints2D.FreezeRotation;
        IsLife = true;
        // Forces leftward motion to match ScaleLeft, whatever the sign was at recycle; for
        // example, 2 or -2 both become -2.
        MoveSpeed.x = -Mathf.Abs(MoveSpeed.x);
        Animation.localScale = Singleton<GameData>.Instance.ScaleLeft;
        IsActive = false;
        GetComponentInChildren<Animator>().Play("Run");
        // Undoes the zero gravity set by MonsterDie.
        _rigd.gravityScale = 1.5f;
        Animation.GetComponentInChildren<SpriteRenderer>().color = Color.white;
        Animation.localEulerAngles = Vector3.zero;
        CanAttack = true;
    }

    void OnDisable()
    {
        // Drops a pending recycle, so an object disabled within 0.5 s of dying is not recycled by
        // a stale call after reuse.
        CancelInvoke("EndAnimation");
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (IsActive && IsLife)
        {
            // Keeps the physics-computed vertical speed so gravity still acts; for example,
            // velocity (-2, -3.1) stays (-2, -3.1) while only x is imposed.
            MoveSpeed.y = _rigd.velocity.y;
            _rigd.velocity = MoveSpeed;
        }
    }

    public virtual void OnTriggerExit2D(Collider2D coll)
    {
        // Leaving the "Active" zone recycles only monsters tracked in MonsterMay.
        if (isMay)
        {
            if (coll.tag == "Active")
            {
                Singleton<GameData>.Instance.MonsterMay.Remove(gameObject);
                gameObject.Recycle();
            }
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Ground" || coll.tag == "MLimit")
        {
            // Turns by sprite scale, not by velocity: a positive x scale switches to negative
            // speed with ScaleLeft, and zero or negative switches to positive speed with
            // ScaleRight.
            if (Animation.localScale.x > 0)
            {
                MoveSpeed.x = -Mathf.Abs(MoveSpeed.x);
                Animation.localScale = Singleton<GameData>.Instance.ScaleLeft;
            }
            else
            {
                MoveSpeed.x = Mathf.Abs(MoveSpeed.x);
                Animation.localScale = Singleton<GameData>.Instance.ScaleRight;
            }
        }
        else if (coll.tag == "Bottom")
        {
            if (isMay)
            {
                Singleton<GameData>.Instance.MonsterMay.Remove(gameObject);
            }
            // "Bottom" recycles the monster whether it is alive or dead.
            gameObject.Recycle();
        }
        else if (coll.tag == "CenterUp")
        {
            BulletKillMonster();
        }
        else if (coll.tag == "Active" && IsActive == false)
        {
            IsActive = true;
            MoveSpeed.x = -Mathf.Abs(MoveSpeed.x);
        }
    }

    public virtual void PlayerFooterHit()
    {
    }

    public virtual void MonsterDie()
    {
        // With CanKill false only a message is printed; no state changes.
        if (CanKill)
        {
            SoundController.Instance.PlaySound(SoundTypes.KillMonster);
            GetComponentInChildren<CircleCollider2D>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            // Zero gravity and velocity hold the squashed body where it is while "Die" plays, and
            // the disabled colliders stop further hits.
            _rigd.gravityScale = 0;
            IsActive = false;
            _rigd.velocity = Vector2.zero;
            // Flattens y to 0.1 but keeps the x sign so facing is preserved; OnEnable restores the
            // scale through ScaleLeft.
            Animation.localScale = new Vector3(Animation.localScale.x, 0.1f, 1.3f);
            GetComponentInChildren<Animator>().Play("Die");
            IsLife = false;

            if (isMay)
            {
                Singleton<GameData>.Instance.MonsterMay.Remove(gameObject);
                isMay = false;
            }

            Invoke("EndAnimation", 0.5f);
        }
        else
        {
            print("Cham quai");
        }
    }

    void EndAnimation()
    {
        gameObject.Recycle();
    }



    public virtual void BulletKillMonster()
    {
        // The IsLife check makes this path run once; later calls do nothing.
        if (IsLife)
        {
            if (isMay)
            {
                Singleton<GameData>.Instance.MonsterMay.Remove(gameObject);
                isMay = false;
            }
            SoundController.Instance.PlaySound(SoundTypes.KillMonster);
            GetComponentInChildren<CircleCollider2D>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            IsActive = false;
            IsLife = false;
            _rigd.velocity = Vector2.zero;
            // Upward impulse and torque, with rotation unfrozen and colliders off, make the body
            // tumble under its unchanged gravity.
            _rigd.AddForce(new Vector2(0, 200));
            _rigd.AddTorque(200);
            _rigd.constraints = RigidbodyConstraints2D.None;
        }
    }
}
