/*
 * A block whose first head hit spawns a CenterUp and a mushroom (type 2 when NamMang is set,
 * otherwise 1), calls the player's HitDone, and swaps to the spent sprite before base handling.
 * OnEnable restores the unused state.
 */
using UnityEngine;

public class NamAn : Box
{
    public bool NamMang;
    public bool IsActive;

    public void OnEnable()
    {
        IsActive = false;
        GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone1Sprite;
    }
    public override void PlayerHeaderHit()
    {
        if (IsActive)
        {
            // Later hits return before base.PlayerHeaderHit, so the base logic runs once per
            // enable.
            return;
        }
        IsActive = true;
        Singleton<GameData>.Instance.CreateCenterUp(transform.position);
        Singleton<GameController>.Instance.Player.HitDone();
        if (NamMang)
        {
            Singleton<GameData>.Instance.CreateMushroom(transform.position, 2);
        }
        else
        {
            Singleton<GameData>.Instance.CreateMushroom(transform.position, 1);
        }
        GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone3Sprite;
        base.PlayerHeaderHit();
    }
}
