/// <summary>
/// Sound effect ids from 0 to 17; SoundController.PlaySound maps each one to its own AudioClip
/// field.
/// </summary>
public enum SoundTypes
{
    SmallJump = 0,
    BigJump = 1,
    HitCoin = 2,
    StoneBreak = 3,
    Mushroom = 4,
    MushroomAppear = 5,
    Gameover = 6,
    Click = 7,
    GameComplete = 8,
    KillMonster = 9,
    PlayerDie = 10,
    Pipe = 11,
    Firework = 12,
    Pause = 13,
    Bump = 14,
    Fire = 15,
    PlayerFal = 16,
    Flagpole = 17
}
