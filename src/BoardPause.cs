/*
 * Pause panel that plays "Show" when enabled. Continue resumes time and plays "Hide" before
 * deactivating the panel. Home goes straight to the home page, hides the player and sets BatTu,
 * CanAttack and IsChild on it.
 */
using System.Collections;
using UnityEngine;
public class BoardPause : MonoBehaviour
{
    private void OnEnable()
    {
        this.GetComponent<Animator>().Play("Show");
    }
    public void ButtonContinue()
    {
        StartCoroutine(this.HideBoard());
    }

    IEnumerator HideBoard()
    {
        // Time scale returns to 1 first because WaitForSeconds counts scaled time and would not
        // finish while paused.
        Time.timeScale = 1;
        this.GetComponent<Animator>().Play("Hide");
        yield return new WaitForSeconds(0.5f);
        print("ao");
        gameObject.SetActive(false);
        ManagerAds.hideBanner(true);
    }

    public void ButtonHome()
    {
        this.gameObject.SetActive(false);
        Time.timeScale = 1;
        Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
        Singleton<GameController>.Instance.HomePage.SetActive(true);
        Singleton<GameController>.Instance.Player.BatTu = false;
        Singleton<GameController>.Instance.Player.CanAttack = false;
        Singleton<GameController>.Instance.Player.IsChild = true;
    }
}
