/*
 * A box that pays out once per enable when the player hits it from below. Type 1 gives TienBox
 * score and a coin, 2 gives a mushroom and 3 a Sao; it then shows the spent sprite.
 */
using UnityEngine;

public class SecretBox : Box
{
    public int Type;

    public bool IsActive;

    void OnEnable()
    {
        IsActive = false;
    }

    public override void PlayerHeaderHit()
    {
        // IsActive blocks repeat payouts until OnEnable clears it.
        if (IsActive)
            return;

        Singleton<GameData>.Instance.CreateCenterUp(transform.position);
        Singleton<GameController>.Instance.Player.HitDone();
        IsActive = true;

        // Any other Type still bumps and turns spent but spawns nothing.
        if (Type == 1)
        {
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.TienBox, true);
            Singleton<GameData>.Instance.CreateCoinUp(transform.position);
            GetComponentInChildren<Animator>().Play("Up");
        }
        else if (Type == 2)
        {
            Singleton<GameData>.Instance.CreateMushroom(transform.position, 1);
        }
        else if (Type == 3)
        {
            Singleton<GameData>.Instance.CreateSao(transform.position, 3);
        }
        GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone3Sprite;
        base.PlayerHeaderHit();
    }
}
