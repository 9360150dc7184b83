/*
 * A monster that flies only up and down around the point given to Init, reversing FlyRange above
 * or below it. It also turns back up if it stops while descending. A hit adds score and kills it.
 * A bullet kills it, lets it fall under gravity and recycles it after two seconds.
 */
using UnityEngine;

public class Bird2 : Monster
{
    public float FlySpeed = 1.5f;
    public float FlyRange = 1.12f;

    private Vector2 _start;
    private float _dir = 1;

    public void Init(Vector2 pos)
    {
        _start = pos;
        _dir = 1;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        CancelInvoke("Hide");
        // It floats with zero gravity. CancelInvoke drops a Hide still pending from an earlier
        // life of the same object.
        _rigd.gravityScale = 0;
        _rigd.velocity = Vector2.zero;
    }

    public override void Update()
    {
        if (!IsLife)
        {
            return;
        }
        // For example, with a start y of 2 and range 1.12, it turns down above 3.12 and up below
        // 0.88.
        if (transform.position.y > _start.y + FlyRange)
        {
            _dir = -1;
        }
        else if (transform.position.y < _start.y - FlyRange || (_dir < 0 && _rigd.velocity.y == 0))
        {
            // Below its range, or stopped on the ground on the way down: fly back up.
            _dir = 1;
        }
        _rigd.velocity = new Vector2(0, _dir * FlySpeed);
    }

    public void KillMonsterByHit()
    {
        if (IsLife)
        {
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.Bird1Score);
            MonsterDie();
        }
    }

    public void KillMonsterByBullet()
    {
        if (IsLife)
        {
            BulletKillMonster();
            // Gravity 1.5 makes the dead bird fall until Hide recycles it.
            _rigd.gravityScale = 1.5f;
            Invoke("Hide", 2f);
        }
    }

    void Hide()
    {
        gameObject.Recycle();
    }
}
