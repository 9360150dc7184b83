/*
 * Settings panel controller: closing plays the Hide animation and deactivates the panel one second
 * later, and another button opens a store page in the browser.
 */
using UnityEngine;
using System.Collections;

public class SettingBoard : MonoBehaviour {

    public void CloseBoard()
    {
        Animator anim = GetComponent<Animator>();
        anim.Play("Hide");
        StartCoroutine(HideBoard(false));
    }

    IEnumerator HideBoard(bool isActive)
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(isActive);
    }
    // Xem them nhung tro choi hay khac
    public void ShowBoardSetting()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
}
