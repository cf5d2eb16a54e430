/*
 * Runs the level selection screen. The chosen mode and level are kept in static fields that the
 * gameplay scene reads. Each level's picture and objective are shown, and the next button is
 * hidden for levels beyond the count stored under "Unlocked". Levels share one global index:
 * driving levels start at 0 and mechanic levels at 7, so the mechanic arrows wrap between 7 and
 * 11. Choosing a mode jumps to the latest unlocked level. Next shows a loading panel and loads the
 * gameplay scene after a delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

	public static int currentLevel;
	public static int currentMode;
	public GameObject ModeScreen;
	int totalModes;
	public GameObject ModeName;
	public Text objectiveTxt;
	public Sprite[] modes;
	public Image levelImage;
    public Image levelImage2;
    public GameObject loading;
    public GameObject levelLockImg;
    public GameObject unlockImg;
    public GameObject nextBtn;

    public AudioClip btnClick;
    public AudioSource soundSource;
    public AudioSource musicSource;
    public int [] levelsPerMode;
    public string [] Objective;
    public Sprite [] levelsImgs;
    public GameObject [] modeLocksImg;
	public GameObject [] modeObjs;
    int unlockedLevels;

    public bool videoflag;
	
	// Use this for initialization
	void Start () 
	{
        SetSound();
        // The interstitial is shown on entry only when the "FirstCycle" preference is non-zero.
        if(PlayerPrefs.GetInt("FirstCycle") != 0)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId); 
        }
       
         Time.timeScale = 1f;
		totalModes =  levelsPerMode.Length;
        unlockedLevels = PlayerPrefs.GetInt("Unlocked");
        checkModeUnlock();

	    // On return from gameplay the last mode and level are shown again. Levels 12 and up are not
	    // matched, so the mode screen stays up.
	    if(UiManager.fromGP)
        {
            UiManager.fromGP = false;
            if(currentLevel < 7)
            {
                SetMode(0);
                SetLevel(currentLevel);
            }
            else if(currentLevel < 12)
            {
                SetMode(1);
                SetLevel(currentLevel);
            }
        }                                       
	}

    private void checkModeUnlock()
    {
        // The thresholds follow the global index: 7 or more unlocked opens the mechanic mode, and
        // 12 or more also opens the third mode.
        if(PlayerPrefs.GetInt("Unlocked") >= 7 && PlayerPrefs.GetInt("Unlocked") < 12)
            modeLocksImg[1].SetActive(false);
        else if(PlayerPrefs.GetInt("Unlocked") >= 12)
        {
            Debug.Log("value of locked levels " + PlayerPrefs.GetInt("Unlocked"));
            modeLocksImg[1].SetActive(false);
            modeLocksImg[2].SetActive(false); 
        }
           
    }

    private void SetLevel(int i)
    {
        if(currentMode == 0)
            levelImage.sprite = levelsImgs[i];
        else
            levelImage2.sprite = levelsImgs[i];

        SetObjectiveText(i);
        CheckLevelsLocked();
    }

    void Update()
    {
        // RewardVideoLevels sets videoflag after a rewarded video. The recheck runs here so the
        // lock images reflect the new "Unlocked" value.
        if(videoflag)
        {
            Debug.Log("Sam Doe in Update ");
            videoflag = false;
            CheckLevelsLocked();
        }
    }

    private void SetMode(int i)
    {
            currentMode = i;
            ModeScreen.SetActive(false);
            ModeName.GetComponent<Image>().sprite = modes[i];
            modeObjs[i].SetActive(true);
    }

	public void ModeSelect(int i)
	{ 
        ClickBtnSound();
        currentMode = i;
        ModeScreen.SetActive(false);
        if(PlayerPrefs.GetInt("FirstCycle") != 0)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
        

		ModeName.GetComponent<Image>().sprite = modes[i];	
		modeObjs[i].SetActive(true);
        SetObjectiveText(currentLevel);
        SetRecentUnlockLevel(PlayerPrefs.GetInt("Unlocked"));
	}

    public void LeftBtnClick()
    {
        ClickBtnSound();
        if(currentLevel != 0)
            currentLevel --;
        else
            currentLevel = levelsPerMode[currentMode] - 1;

        levelImage.sprite = levelsImgs[currentLevel];
        SetObjectiveText(currentLevel);
        CheckLevelsLocked();
    }

    public void RightBtnClick()
    { 
        ClickBtnSound();
        if(currentLevel < levelsPerMode[currentMode] -1)
            currentLevel ++;
        else
            currentLevel = 0;

        levelImage.sprite = levelsImgs[currentLevel];
        SetObjectiveText(currentLevel);
        CheckLevelsLocked();
    }

    public void LeftBtnClickM2()
    {
        ClickBtnSound();
        // Mechanic indices run from 7 to 11, so stepping left from 7 wraps to 11.
        if(currentLevel != 7)
            currentLevel --;
        else
            currentLevel = 11;

        levelImage2.sprite = levelsImgs[currentLevel];
        SetObjectiveText(currentLevel);
        CheckLevelsLocked();
    }

    public void RightBtnClickM2()
    {
        ClickBtnSound();
        // Converts to a mode-local index before comparing. If the mode has 5 levels, currentLevel
        // 11 gives 4, which is not below 4, so it wraps to 7.
        if(currentLevel - 7 < levelsPerMode[currentMode] -1)
            currentLevel ++;
        else
            currentLevel = 7;
        
            

        levelImage2.sprite = levelsImgs[currentLevel];
        SetObjectiveText(currentLevel);
        CheckLevelsLocked();
        Debug.Log("current level " + currentLevel);
    }

    public void NextClick()
    {
        ClickBtnSound();
        loading.SetActive(true);
        Invoke("loadingDelay",4f);
    }

    void SetObjectiveText(int i)
    {
        objectiveTxt.text = Objective[i];
    }

    void loadingDelay()
    {
        SceneManager.LoadScene("GamePlay");
    }

    void CheckLevelsLocked()
    {
        unlockedLevels = PlayerPrefs.GetInt("Unlocked");
        // A level is playable when its index is at most the unlocked count. Only the level right
        // after that count shows the unlock image. With 3 unlocked, level 4 shows it and level 5
        // shows just the lock.
        if(currentLevel > unlockedLevels)
        {
            levelLockImg.SetActive(true);
            if(currentLevel == unlockedLevels + 1)
            {
                unlockImg.SetActive(true);    
            }
            
            else
            {
                unlockImg.SetActive(false); 
            }
            
            nextBtn.SetActive(false);
        }

        else
        {
            levelLockImg.SetActive(false);
            unlockImg.SetActive(false);
            nextBtn.SetActive(true);
        }
        
    }

    public void BackMode()
    {
        ClickBtnSound();
        foreach(GameObject thisobj in modeObjs)
		{
			thisobj.SetActive(false);
		}

        ModeScreen.SetActive(true);
    }

	/// <summary>
	/// Test drive skips level picking; mode 2 with level 0 maps to phase 0 in the gameplay scene.
	/// </summary>
	public void TestDriveMode()
    {
        currentMode = 2;
        currentLevel = 0;
        loading.SetActive(true);
        Invoke("loadingDelay",2f);
    }
	
    void ClickBtnSound()
    {
        soundSource.PlayOneShot(btnClick);
    }

    public void BackBtn()
    {
        SceneManager.LoadScene("MainMenu");
    }

    void SetSound()
    {
        
        musicSource.volume = PlayerPrefs.GetFloat("Music");
        soundSource.volume = PlayerPrefs.GetFloat("Sound");
    }

    public void Close(GameObject obj)
    {
        
        obj.SetActive(false);
    }

    void SetRecentUnlockLevel(int i)
    {
        // In driving mode, an unlocked count of 7 or more lies past the last driving level, so the
        // view falls back to level 0. In other modes, a count of 12 is mapped back to 7, the first
        // mechanic index.
        if(i >= 7 && currentMode == 0)
            i = 0;
        if(currentMode == 0)
		{
            levelImage.sprite = levelsImgs[i];
		}
        else
		{
			if(i == 12)
				i = 7;
            levelImage2.sprite = levelsImgs[i];
		}

		SetObjectiveText(i);
        // currentLevel is set here too, so the arrows continue from the level now shown.
        currentLevel = i;
        CheckLevelsLocked();
    }
}
