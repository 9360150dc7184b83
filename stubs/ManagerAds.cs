// Stand-in for the ads service (ManagerAds): no network, prints what would show; written for this project.
using UnityEngine;

public class ManagerAds : MonoBehaviour
{
    public static ManagerAds managerAds;

    void Awake()
    {
        managerAds = this;
    }

    public static void hideBanner(bool hide)
    {
        Engine.Log(hide ? "[ads] banner hidden" : "[ads] banner shown");
    }

    public void ShowAdmobFull()
    {
        Engine.Log("[ads] interstitial");
    }
}
