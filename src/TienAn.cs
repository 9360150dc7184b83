/*
 * A multi-hit coin box. The first hit opens a five-second window in which every hit pays 200
 * points and a coin. The first hit after the window closes pays once more and shows the spent
 * sprite, and later hits only keep that sprite. OnEnable resets all flags and the sprite so the
 * box can be reused.
 */
using UnityEngine;

public class TienAn : Box
{
    public bool IsActive;
    public bool IsDone;

    public bool cuoi;

    public void OnEnable()
    {
        cuoi = false;
        IsDone = false;
        IsActive = false;
        GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone1Sprite;
    }


    public void LimitTime()
    {
        IsDone = true;
    }

    public override void PlayerHeaderHit()
    {
        // After the window closes, base.PlayerHeaderHit is skipped, and cuoi limits the final
        // payout to one.
        if (IsDone)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone3Sprite;
            if (!cuoi)
            {
                Singleton<GameData>.Instance.CreateScoreUp(transform.position, 200, true);
                GetComponentInChildren<Animator>().Play("Up");
                Singleton<GameData>.Instance.CreateCenterUp(transform.position);
                Singleton<GameData>.Instance.CreateCoinUp(transform.position);
                Singleton<GameController>.Instance.Player.HitDone();
                cuoi = true;
            }
            return;
        }
        if (!IsActive)
        {
            IsActive = true;
            // LimitTime is scheduled only on the first hit; OnDisable cancels it so a reused box
            // does not close early.
            Invoke("LimitTime", 5f);
        }
        Singleton<GameData>.Instance.CreateScoreUp(transform.position, 200, true);
        GetComponentInChildren<Animator>().Play("Up");
        Singleton<GameData>.Instance.CreateCenterUp(transform.position);
        Singleton<GameData>.Instance.CreateCoinUp(transform.position);
        Singleton<GameController>.Instance.Player.HitDone();
        base.PlayerHeaderHit();
    }

    void OnDisable()
    {
        CancelInvoke("LimitTime");
    }
}
