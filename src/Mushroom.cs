/*
 * A pickup that rises out of a block at 1 unit per second, with gravity and its child collider
 * off, until StartMove runs 0.5 s after Init. Types 1 and 2 then fall under gravity and walk at
 * speed 2, reversing on Ground contacts. Type 3 stops where it rose. Init must follow each enable,
 * since it alone picks the type and sprite and schedules StartMove.
 */
using UnityEngine;

public class Mushroom : MonoBehaviour
{
    /// <summary>
    /// Init sets this to 1, 2 or 3.
    /// </summary>
    public int Type;
    //1 nam to
    //2 nam mang

    public bool _isMove;
    public bool _canMove;
    Rigidbody2D _rigd;

    Vector2 Speed = new Vector2(2, 0);
    void Awake()
    {
        _rigd = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        SoundController.Instance.PlaySound(SoundTypes.MushroomAppear);
        // Reset to rightward on every reuse, because Ground contacts flip the sign.
        Speed.x = 2;
        _rigd.gravityScale = 0;
        _isMove = false;

        GetComponentInChildren<CircleCollider2D>().enabled = false;
    }

    public void Init(int type)
    {

        // Any value other than 1 produces Type 2.
        if (type == 1)
        {
            if (Singleton<GameController>.Instance.Player.IsChild)
            {
                Type = 1;
                _canMove = true;
                GetComponent<SpriteRenderer>().sprite = Singleton<GameData>.Instance.NamTo;
                Invoke("StartMove", 0.5f);

            }
            else
            {
                // Type 3 gets no gravity or speed in StartMove and is not driven in Update, so it
                // rests at zero velocity.
                Type = 3;
                _canMove = false;
                GetComponent<SpriteRenderer>().sprite = Singleton<GameData>.Instance.NamDan;
                Invoke("StartMove", 0.5f);
            }
        }
        else
        {
            Type = 2;
            _canMove = true;
            GetComponent<SpriteRenderer>().sprite = Singleton<GameData>.Instance.NamMang;
            Invoke("StartMove", 0.5f);
        }
    }

    void Start()
    {
        name = "Mushroom";
    }

    void Update()
    {
        if (!_isMove)
        {
            // Rises 1 unit per second along local up until StartMove runs.
            transform.Translate(Vector2.up * Time.deltaTime * 1);
        }
        else
        {
            if (_canMove)
            {
                // Keeps the vertical velocity so gravity acts while x is held at Speed.
                Speed.y = _rigd.velocity.y;
                _rigd.velocity = Speed;
            }
        }
    }

    // battdau di chuyen


    void StartMove()
    {
        // Cleared first so Type 3, which skips the block below, ends up motionless.
        _rigd.velocity = Vector2.zero;
        CircleCollider2D col = GetComponentInChildren<CircleCollider2D>();
        if(col != null)
        {
            col.enabled = true;
        }
        _isMove = true;
        if (Type == 1 || Type == 2)
        {

            _rigd.gravityScale = 1;
            _rigd.velocity = Speed;
        }
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag != "Ground")
        {
            return;
        }

        // Reverses from the actual velocity: 2 becomes -2, and zero or negative becomes +2.
        if (_rigd.velocity.x > 0)
        {
            Speed.x = -Mathf.Abs(Speed.x);
        }
        else
        {
            Speed.x = Mathf.Abs(Speed.x);
        }
    }
}
