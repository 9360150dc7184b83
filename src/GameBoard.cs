/*
 * End-of-level panel filled through SetInfor, either by SetComplete or by the delayed game-over
 * path. Its buttons start the next level or a troll level, or return home. isNext and
 * quangCaoCount persist between calls, and GameController.IsTroll switches level creation, saving,
 * button visibility and ad pacing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBoard : MonoBehaviour
{
    public bool isNext;
    public Text LifeView;
    public Text TimeView;
    public Text WorldView;
    public Text CoinView;
    public Text ScoreView;
    public Text CompleteWorldView;
    public GameObject Gameover;
    public GameObject Complete;
    public GameObject ButtonReset;
    public GameObject ButtonNext;
    public GameObject GamePage;

    int quangCaoCount = 0;

    public void ButtonBack()
    {
        SoundController.Instance.PlaySound(SoundTypes.Click);
        Singleton<GameController>.Instance.HomePage.SetActive(true);
        Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
    }

    public void ButtonPlay()
    {
        GamePage.GetComponent<Animator>().Play("Show");
        Singleton<GameController>.Instance.ChuiRa = false;
        Singleton<GameController>.Instance.LoadInforViewGameScene();
        SoundController.Instance.PlaySound(SoundTypes.Click);
        // In normal mode SetComplete has already called SetNext; troll mode calls SetNextTroll
        // here instead, and only when the last SetComplete set isNext.
        if (!GameController.IsTroll)
        {
            Singleton<GameController>.Instance.CreateNewLevel();
        }
        else
        {
            if (isNext)
            {
                Singleton<GameController>.Instance.SetNextTroll();
            }
            Singleton<GameController>.Instance.CreateTrollLevel(Singleton<GameController>.Instance.CurLevel);
        }
        this.gameObject.SetActive(false);
    }

    public void SetGameover()
    {
        Singleton<GameController>.Instance.Player.isPlaying = false;
        Singleton<GameController>.Instance.ActiveControl(false);
        Singleton<GameController>.Instance.Player.BigCheck.SetActive(false);
        Singleton<GameController>.Instance.Player.SmallCheck.SetActive(false);
        Singleton<GameController>.Instance.Player._rigd.velocity = Vector2.zero;
        // After velocity is zeroed, an upward 200 force makes the player hop before the result
        // appears 2.5 s later.
        Singleton<GameController>.Instance.Player._rigd.AddForce(new Vector2(0, 200));
        Invoke("ShowGameOver", 2.5f);
    }

    public void ShowGameOver()
    {
        // Clearing isNext makes a following Play rebuild the same troll level instead of
        // advancing.
        isNext = false;

        SetInfor();
        if (GameController.IsTroll)
        {
            quangCaoCount++;
            // Remaining lives are saved per troll level under "TrollLive" plus the level number,
            // for example "TrollLive3".
            PlayerPrefs.SetInt("TrollLive" + Singleton<GameController>.Instance.CurLevel, Singleton<GameController>.Instance.PlayerLive());
        }
        // Troll mode always gets the Complete view with Next and Reset hidden; normal mode gets it
        // only while lives remain.
        if (Singleton<GameController>.Instance.PlayerLive() > 0 || GameController.IsTroll)
        {
            ButtonNext.SetActive(true);
            ButtonReset.SetActive(!GameController.IsTroll);
            Gameover.SetActive(false);
            Complete.SetActive(true);
            return;
        }
        else
        {
            Singleton<GameController>.Instance.Reset();
            SoundController.Instance.PlaySound(SoundTypes.Gameover);
            Gameover.SetActive(true);
            Complete.SetActive(false);
            // Progress falls back to state 1, level 1, and a return home is queued for 3 s unless
            // GameoverToHome cancels it.
            Singleton<GameController>.Instance.CurLevel = 1;
            Singleton<GameController>.Instance.CurState = 1;
            PlayerPrefs.SetInt("IsFirstPlay", 1);
            Singleton<GameController>.Instance.Reset();
            Invoke("AutoBackHome", 3);
        }
    }

    public void GameoverToHome()
    {
        SoundController.Instance.PlaySound(SoundTypes.Click);
        // Cancelling keeps the queued AutoBackHome from building a new level after the home page
        // is already shown.
        CancelInvoke("AutoBackHome");
        Gameover.SetActive(false);
        this.gameObject.SetActive(false);
        Singleton<GameController>.Instance.HomePage.SetActive(true);
    }

    public void AutoBackHome()
    {
        Singleton<GameController>.Instance.LoadInforViewGameScene();
        Singleton<GameController>.Instance.CreateNewLevel();
        this.gameObject.SetActive(false);

    }

    public void SetComplete(bool isnext)
    {
        ButtonReset.SetActive(!GameController.IsTroll);

        this.isNext = isnext;
        if (isnext && !GameController.IsTroll)
        {
            Singleton<GameController>.Instance.SetNext();
        }
        // isnext also serves as SetInfor's showAds, so a result that does not advance shows no ad;
        // SetNext runs first, so the panel shows GameController's values as they are after that
        // call.
        SetInfor(isnext);
        Gameover.SetActive(false);
        Complete.SetActive(true);
        if (GameController.IsTroll)
        {
            // Next stays visible only while more troll maps exist: with NumMapTroll 5, level 4
            // shows it and level 5 hides it.
            ButtonNext.SetActive(Singleton<GameController>.Instance.CurLevel < Singleton<GameController>.Instance.NumMapTroll);
        }
        if (!GameController.IsTroll){
            Singleton<GameController>.Instance.SaveGame();
        }

    }

    public void SetInfor(bool showAds=true)
    {
        this.gameObject.SetActive(true);
        ScoreView.text = Singleton<GameController>.Instance.Score.ToString();
        // Coins are padded to six digits, so 42 reads "X000042".
        CoinView.text = "X" + Singleton<GameController>.Instance.Coin.ToString("000000");
        LifeView.text = "X" + Singleton<GameController>.Instance.Life.ToString();
        TimeView.text = TimeCountDown.Instance.GameTime.ToString();
        // A CurState of 100 displays "Troll"; otherwise state 2, level 3 reads "2-3" here and
        // "WORLD 2-3" below.
        WorldView.text = ((Singleton<GameController>.Instance.CurState == 100) ? "Troll" : Singleton<GameController>.Instance.CurState.ToString()) + "-" + Singleton<GameController>.Instance.CurLevel;
        CompleteWorldView.text = "WORLD " + WorldView.text;
        // Outside troll mode every call with showAds shows a full ad. In troll mode the ad waits
        // until quangCaoCount reaches 3. ShowGameOver raises the count after calling SetInfor, so
        // the ad comes on the SetInfor call after the third troll game over.
        if (ManagerAds.managerAds != null && showAds)
        {
            if (!GameController.IsTroll)
            {
                ManagerAds.managerAds.ShowAdmobFull();
                ManagerAds.hideBanner(false);
            }
            else if (quangCaoCount >= 3)
            {
                quangCaoCount = 0;
                ManagerAds.managerAds.ShowAdmobFull();
                ManagerAds.hideBanner(false);
            }


        }
    }
}
