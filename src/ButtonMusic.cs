/*
 * One Button flips both the "Music" and "Sound" PlayerPrefs flags and shows MusicOn or MusicOff to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonMusic : MonoBehaviour
{
    public Sprite MusicOn;
    public Sprite MusicOff;
    public string ButtonName = "Music";
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(ButtonMusicClick);
    }

    void ButtonMusicClick()
    {
        ButtonName = "Music";
        // A value of 0, which GetInt also returns for a missing key, means on; a click then stores
        // 1 and stops the background sound, otherwise it stores 0 and plays it.
        if (PlayerPrefs.GetInt(ButtonName)==0)
        {
            PlayerPrefs.SetInt(ButtonName, 1);
            SoundController.Instance.StopBackgoundSound();
        }
        else
        {
            PlayerPrefs.SetInt(ButtonName, 0);
            SoundController.Instance.PlayBackgoundSound();
        }
        ButtonName = "Sound";
        if (PlayerPrefs.GetInt(ButtonName) == 0)
        {
                PlayerPrefs.SetInt(ButtonName, 1);
        }
        else
        {
            PlayerPrefs.SetInt(ButtonName, 0);
        }
        // ButtonName is "Sound" by now, so the sprite follows that key.
        ChangeSprite();
    }

    void OnEnable()
    {
       
            this.GetComponent<Image>().sprite = PlayerPrefs.GetInt(ButtonName)==0 ? MusicOn : MusicOff;
    }

    void ChangeSprite()
    {
            this.GetComponent<Image>().sprite = PlayerPrefs.GetInt(ButtonName) == 0 ? MusicOn : MusicOff;
    }
}
