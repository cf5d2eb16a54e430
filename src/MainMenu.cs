/*
 * Drives the main menu. On start it loads an interstitial ad, and when "FirstCycle" is non-zero it
 * also shows a banner and the interstitial. It then restores the music and sound volumes and the
 * chosen control scheme from PlayerPrefs. The settings handlers write slider values and the
 * selected control index back to PlayerPrefs, where the level selection screen reads the volumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{

    public AudioSource soundSource;
    public AudioClip clickBtn;
    public GameObject ExitScreen;
    public GameObject SettingScreen;
    public Image[] Controls;
    public Sprite[] nonPressControl;
    public Sprite[] pressedControl;
    public Slider musicSlider;
    public Slider soundSlider;
    public AudioSource musicSource;
    public GameObject removeAdBtn;
    public Text RemoveAdTextValue;
    public Text RestoredTextValue; 

    // Use this for initialization
	void Start () 
	{
        LanletraPlugin.instance.RegisterNotification();
        MoPubAds.loadAd(MoPubAds._interstitialOnStartId);
        if(PlayerPrefs.GetInt("FirstCycle") != 0)
        {
            MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
            MoPubAds.showBanner (MoPubAds._bannerAdUnitId);
            MoPubAds.showAd(MoPubAds._interstitialOnStartId); 
        }
        
        CheckSoundMusic();
        Time.timeScale = 1f;
        CheckControls();
	}

    void Update()
    {
        // Polled every frame, so the remove-ads button hides as soon as the "RemoveAds" flag
        // becomes 1, wherever it was set.
        if(PlayerPrefs.GetInt("RemoveAds") == 1)
        {
             removeAdBtn.SetActive(false);
        }
    }

    public void PlayClick()
    {
         PlayClickSound();
         SceneManager.LoadScene("LevelSelection");
    }

    public void ExitBtnClick ()
    {
        PlayClickSound();
        MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        ExitScreen.SetActive(true);
    }

    public void SettingBtnClick ()
    {
        PlayClickSound();
        SettingScreen.SetActive(true);
    }

    public void ExitChoice()
    {
        PlayClickSound();
        Application.Quit();
    }

    public void RateUs()
    {
        PlayClickSound();
        AGameUtils.rateUsLink();
    }

    public void Moreapps()
    {
        PlayClickSound();
        AGameUtils.moreAppsLink();
    }

    public void GameLink(string str)
    {
        PlayClickSound();        
        Application.OpenURL(str);
    }
    public void Close(GameObject obj)
    {
        PlayClickSound();
        obj.SetActive(false);
    }

    void PlayClickSound()
    {
        soundSource.PlayOneShot(clickBtn);
    }

    public void ChangeControl(int i)
    {
        // Every control image is reset to its unpressed sprite before the chosen one is
        // highlighted, so only one looks pressed. i must be a valid index into Controls and
        // pressedControl.
        for(int j = 0; j < Controls.Length; j++)
        {
            Controls[j].sprite = nonPressControl[j];
        }

        Controls[i].sprite = pressedControl[i];
        PlayerPrefs.SetInt("Controls",i);
    }

    void CheckControls()
    {
        // With no saved choice GetInt returns 0, so the first control is highlighted by default.
        int i = PlayerPrefs.GetInt("Controls");
        Controls[i].sprite = pressedControl[i];
    }

    public void ChangeMusic()
    {
        PlayerPrefs.SetFloat("Music",musicSlider.value);
        musicSource.volume = musicSlider.value;
    }

    public void ChangeSound()
    {
        PlayerPrefs.SetFloat("Sound",soundSlider.value);
         soundSource.volume = soundSlider.value;
    }

    void CheckSoundMusic()
    {
        // Both volumes default to full (1) on first run, so later reads don't get the 0 that
        // GetFloat returns for a missing key.
        if(!PlayerPrefs.HasKey("Music"))
            PlayerPrefs.SetFloat("Music",1f);

        if(!PlayerPrefs.HasKey("Sound"))
            PlayerPrefs.SetFloat("Sound",1f);

        musicSource.volume = PlayerPrefs.GetFloat("Music");
        soundSource.volume = PlayerPrefs.GetFloat("Sound");
        musicSlider.value = PlayerPrefs.GetFloat("Music");
        soundSlider.value = PlayerPrefs.GetFloat("Sound");
    }

}
