/*
 * A brick hit from below. When Player.IsChild is true it only bumps; otherwise it adds GachVo
 * points, spawns break debris and recycles itself, and the base hit handling runs either way.
 */
using UnityEngine;

public class Stone : Box
{
    public override void PlayerHeaderHit()
    {
        Singleton<GameController>.Instance.Player.HitDone();
        if (Singleton<GameController>.Instance.Player.IsChild)
        {
            GetComponentInChildren<Animator>().Play("Up");
            Singleton<GameData>.Instance.CreateCenterUp(transform.position);
        }
        else
        {
            Singleton<GameData>.Instance.CongDiem(Singleton<GameData>.Instance.GachVo);
            Singleton<GameData>.Instance.CreateBreak(transform.position);
            Singleton<GameData>.Instance.CreateCenterUp(transform.position);
            transform.Recycle();
        }
        base.PlayerHeaderHit();
    }
}
