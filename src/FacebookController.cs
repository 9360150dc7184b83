/*
 * Wraps the Facebook SDK. Awake stores the component in Ins and, on Android, initializes the SDK
 * or activates the app. The public methods log in, share the app link and send invites, and each
 * reports its outcome through a callback that mostly logs.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour
{
    /// <summary>
    /// Set in every Awake, so callers reach the most recently woken instance.
    /// </summary>
    public static FacebookController Ins;
    private string AndroidAppLink = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";

    private void Awake()
    {
        Ins = this;
        if (Application.platform==RuntimePlatform.Android)
        {
            // Init finishes asynchronously and InitCallback then activates the app; an SDK that is
            // already initialized is activated here directly.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(InitCallback,OnHideUnity);
                FB.GetAppLink(DeepLinkCallback);
            }
            else
            {
                FB.ActivateApp();
            }
        }

       
    }

    void DeepLinkCallback(IAppLinkResult result)
    {
        if (!String.IsNullOrEmpty(result.Url))
        {
            // IndexOf returns -1 when the query part of the URL has no "request_ids" text.
            var hasApplinkRequestId = new Uri(result.Url).Query.IndexOf("request_ids");
            if (hasApplinkRequestId != -1)
            {
            }
        }
    }

    public void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // The SDK calls this when its own UI covers or uncovers the game: time stops at scale 0
        // while hidden and resumes at 1 when shown.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void LoginFacebook()
    {
        var perms = new List<string> { "public_profile", "email", "user_friends" };
        // The result arrives in AuthCallback, which reads the login state from FB.IsLoggedIn
        // rather than from result.
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    public void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void ShareLink()
    {
        FacebookDelegate<IShareResult> callback = ShareCallback;
        // Shares the fixed store link with an empty title and description and no image.
        FB.ShareLink(new Uri(AndroidAppLink), string.Empty, string.Empty, null, callback);
    }

    void ShareCallback(IShareResult result)
    {
        // Cancellation is checked alongside the error, so a cancelled share logs "ShareLink
        // Error:" even when Error is empty.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
        }
    }

    public void ShareImage()
    {

    }

    public void InviteFriend()
    {
        // Graph request for the user's id and first name plus up to 100 friends; each ResultList
        // entry becomes a new GameObject with a Text under the object named "Grid", which must
        // exist.
        FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, delegate (IGraphResult result)
        {
            foreach (var item in result.ResultList)
            {
                var game = new GameObject();
                game.transform.parent = GameObject.Find("Grid").transform;
                game.AddComponent<Text>().text =item.ToString();
            }
        });
        FB.Mobile.ShareDialogMode = ShareDialogMode.FEED;
        var appLink = new Uri("https://fb.me/YOUR_APP_LINK_ID");
        FacebookDelegate<IAppInviteResult> myRequestCallback = HandleResult;
        FB.Mobile.AppInvite(appLink, null, myRequestCallback);
    }

    public void Callback(IGraphResult result)
    {

    }

    public void HandleResult(IResult result)
    {
        // Null results are ignored; the remaining checks run in the order error, cancelled, raw
        // result.
        if (result == null)
        {
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!String.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
        }
        else
        {
        }
    }
}
