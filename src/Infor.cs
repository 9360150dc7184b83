/*
 * Shows end-of-stage text typed two characters every 0.1 seconds, then hands off to
 * GameController.ViewNextState after 3 seconds. Log(false) types Text1, then Text2, and calls
 * ShowCongChua(false). Log(true) types Text3 and calls ShowCongChua(true). Start wires the Home
 * and Newgame buttons, sets Instance and hides the panel until Log shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Infor : MonoBehaviour
{
    public static Infor Instance;
    public string Text1;
    public string Text2;
    public string Text3;
    public bool isFinish;
    /// <summary>
    /// Counts texts finished by ShowText; at 0, finishing Text1 switches to Text2.
    /// </summary>
    private int index = 0;
    public GameObject Home;
    public GameObject Newgame;
    public Text View;

    private void OnEnable()
    {
        Home.SetActive(false);
        Newgame.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        Home.GetComponent<Button>().onClick.AddListener(ButtonHomeClick);
        Newgame.GetComponent<Button>().onClick.AddListener(ButtonNewgameClick);

        Text1 = "Congratulation!!! \r\nYou have finished the Stage.\r\nYou have collected the EGG,";
        Text2 = "But..................\r\nThis EGG is not really.\r\nLet’s go ahead to find the Right EGG.";
        Text3 = "Congratulations!!! \r\nYou have saved the Princess!";
        Instance = this;
        gameObject.SetActive(false);
    }
	#region Text anim
	private int _count = 0;
	private string _contentView;
	#endregion


    public void Log(bool finish)
    {
        isFinish = finish;
        // Resets all typing state, so a new call restarts cleanly even if an earlier message was
        // mid-way.
        index = 0;
        View.text = string.Empty;
		_count = 0;
        if (finish)
        {
			CancelInvoke("ShowText2");
            _contentView = Text3;
            InvokeRepeating("ShowText2", 0.1f, 0.1f);
        }
        else
        {
			CancelInvoke("ShowText");
            _contentView = Text1;
            InvokeRepeating("ShowText", 0.1f, 0.1f);
        }
        gameObject.SetActive(true);
    }

	public void ShowText2()
	{
		_count+=2;
		// The count is clamped so Substring stays within the text: for 45 characters it goes 44,
		// then 46, clamped to 45.
		if (_count >_contentView.Length) {
			Singleton<GameData> .Instance.Key.GetComponent<KeyScript>().	ShowCongChua(true);
			_count = _contentView.Length;
			CancelInvoke("ShowText2");
			// Cancelling before Invoke leaves only one pending ViewNextState.
			CancelInvoke("ViewNextState");
			Invoke ("ViewNextState", 3);
		}
		View.text=_contentView.Substring (0, _count);
	}

    void ShowText()
    {
        _count+=2;
		if (_count >_contentView.Length ) {
			_count = _contentView.Length;
			// After Text1, the text swaps to Text2 and restarts from zero, so Substring(0, 0)
			// shows nothing on that tick.
			if (index < 1)
			{
				View.text = string.Empty;
				_contentView = Text2;
				_count =0;
			}
			else
			{
				Singleton<GameData> .Instance.Key.GetComponent<KeyScript>().	ShowCongChua(false);
				CancelInvoke("ShowText");
				CancelInvoke("ViewNextState");
				Invoke ("ViewNextState", 3);
			}

			index++;
		}
		View.text=_contentView.Substring (0, _count);
    }

	void ViewNextState()
	{
		Singleton<GameController> .Instance.ViewNextState();
	}

    public void ShowMenu()
    {
        Home.SetActive(true);
        Newgame.SetActive(true);
    }


    public void ButtonHomeClick()
    {
        SoundController.Instance.PlaySound(SoundTypes.Click);
        Singleton<GameController>.Instance.HomePage.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ButtonNewgameClick()
    {
        // Restarts from state 1, level 1 with the player's flags reset before the level is built.
        Singleton<GameController>.Instance.CurState = 1;
		Singleton<GameController>.Instance.CurLevel= 1;
		Singleton<GameController>.Instance.Player.BatTu = false;
		Singleton<GameController>.Instance.Player.CanAttack = false;
		Singleton<GameController>.Instance.Player.IsChild = true;
		Singleton<GameController>.Instance.CreateNewLevel();
    }
}
