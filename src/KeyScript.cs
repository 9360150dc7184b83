/*
 * Hides the CongChua child each time the key is enabled. ShowCongChua toggles the child by that
 * name.
 */
using UnityEngine;

public class KeyScript : MonoBehaviour
{
    void OnEnable()
    {
        ShowCongChua(false);
    }

    public void ShowCongChua(bool show)
    {
        transform.FindChild("CongChua").gameObject.SetActive(show);
    }
}
