/*
 * A monster variant that spawns a Monster1Score popup at its position before either base death
 * path runs.
 */
using UnityEngine;

public class Monster1 : Monster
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

    public override void MonsterDie()
    {
        // The score popup is created before base.MonsterDie checks CanKill, so it appears even
        // when the kill is refused.
        Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.Monster1Score);

        base.MonsterDie();
    }

    public override void BulletKillMonster()
    {
        Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.Monster1Score);
        base.BulletKillMonster();
    }
}
