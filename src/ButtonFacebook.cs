/*
 * On Android only, a click on this Button shares the app link through FacebookController, first
 * asking for a login when the SDK reports no logged-in user; on other platforms a click does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonFacebook : MonoBehaviour
{
    void Start()
    {

        this.GetComponent<Button>().onClick.AddListener(ButtonFacebookClicked);
    }

    void ButtonFacebookClicked()
    {
        if (Application.platform==RuntimePlatform.Android)
        {
            if(!Facebook.Unity.FB.IsLoggedIn)
            {
                FacebookController.Ins.LoginFacebook();
                FacebookController.Ins.ShareLink();
            }
            else
            {
                FacebookController.Ins.ShareLink();
            }
        }
    }
}
