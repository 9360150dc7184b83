/*
 * Level timer: StartCountDown shows the display and counts down once a second from 240. At zero it
 * stops and hides itself. Unless GameController.IsTroll is set, it then takes a life, shows game
 * over, and times the player out two seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class TimeCountDown : MonoBehaviour
{
    public static TimeCountDown Instance;

    public Text TimeView;

    public int GameTime = 10000;

    private TimeSpan _timeSpan;

    void Awake()
    {
        Instance = this;
    }

    public void StartCountDown()
    {
        gameObject.SetActive(true);
        // Always restarts at 240 seconds, whatever the field's default. Cancelling first keeps two
        // repeating ticks from stacking.
        GameTime = 240;
        CancelInvoke("CountDown");
        InvokeRepeating("CountDown", 1, 1);
    }

    void CountDown()
    {
        // The value is shown before it is decremented, so the first tick shows 04:00 (240 s) and
        // 00:00 stays up for a full tick before the timeout.
        _timeSpan = TimeSpan.FromSeconds(GameTime);
        TimeView.text = _timeSpan.Minutes.ToString("00") + ":" + _timeSpan.Seconds.ToString("00");
        if (GameTime > 0)
            GameTime--;
        else
        {
            CancelInvoke("CountDown");
            print("Gameover--------------------------------------------------------------------------");
            gameObject.SetActive(false);
            if (!GameController.IsTroll)
            {
                Singleton<GameController>.Instance.Life--;
                Singleton<GameController>.Instance.SetLife();
                Singleton<GameController>.Instance.GameBoard.SetGameover();
                Invoke("SetGameOver", 2f);
            }
        }
    }

    public void SetGameOver()
    {
        Singleton<GameController>.Instance.Player.CanAttack = false;
        Singleton<GameController>.Instance.Player.IsChild = true;
        Singleton<GameController>.Instance.Player.TimeOut();
    }
}
