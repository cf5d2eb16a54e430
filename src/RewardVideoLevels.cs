/*
 * Handles the rewarded video offer on the level selection screen. WatchVideo plays a video when
 * one is loaded and otherwise shows a not-loaded panel. On completion, the unlocked level count in
 * PlayerPrefs rises by one.
 */
using UnityEngine;

public class RewardVideoLevels : MonoBehaviour 
{
    public static RewardVideoLevels rewardlevel = null;
	public GameObject RewardScreen;
	public GameObject notLoadedScreen;
    public GameObject playVideo;
    public GameObject lockBtn;
    public GameObject nextBtn;
	private bool videoLoaded = false;
	

	void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
        // The static reference is set in Start, so it stays null until this object's Start has
        // run.
        rewardlevel = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}




    public void OnRewardedVideoComplete()
    {
        PlayerPrefs.SetInt("Unlocked",PlayerPrefs.GetInt("Unlocked")+1);
        lockBtn.SetActive(false);
        playVideo.SetActive(false);
        nextBtn.SetActive(true);
        // Requires LevelSelection on the same GameObject; its Update rechecks the locks on the
        // next frame.
        GetComponent<LevelSelection>().videoflag = true;
         
    }

    public void OnRewardedVideoLoad()
    {       
        videoLoaded = true;
               
    }

    public void OnRewardedVideoFailed()
    {
         
    }

     public void OnRewardedVideoFailedToShow()
    {
         
    }

	public void WatchVideo()
	{
		if(RewardedVideoHandler.instance.isRewardLoaded())
		{
			RewardedVideoHandler.instance.ShowRewardBasedVideo(RewardedVideoType.levelreward);
			RewardScreen.SetActive(false);        
		}
		else
		{
			RewardScreen.SetActive(false);
			notLoadedScreen.SetActive(true);
		}	
	}

    public void CheckVideoLoaded()
    {
        if(videoLoaded)
        {
            RewardScreen.SetActive(true);
        }
        else
            notLoadedScreen.SetActive(true);
    }
}
