/*
 * Hooks its Button click to open a fixed store page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonAbout : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(ButtonAboutClicked);
    }

    void ButtonAboutClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }
}
