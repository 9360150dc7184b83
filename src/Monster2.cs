/*
 * A monster variant that spawns a Monster2Score popup only on bullet kills; a stomp goes through
 * base MonsterDie with no score, and PlayerFooterHit does nothing.
 */
using UnityEngine;

public class Monster2 : Monster
{

    public override void OnEnable()
    {
        GetComponentInChildren<CircleCollider2D>().enabled = true;
        base.OnEnable();
    }
    public override void Start()
    {
        base.Start();


    }

    public override void Update()
    {
        base.Update();
    }

    public override void PlayerFooterHit()
    {

    }

    public override void BulletKillMonster()
    {
        // The popup is spawned before the base IsLife check, so it is not limited to the first
        // kill.
        Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.Monster2Score);
        base.BulletKillMonster();
    }
}
