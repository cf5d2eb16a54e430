// Stand-in for the rewarded-video ad service, in the LevelSelection scene: no ad service is
// reached. A video finishes loading a second after the scene starts, and again after each one
// played.
using UnityEngine;

public enum RewardedVideoType
{
    levelreward
}

public class RewardedVideoHandler : MonoBehaviour
{
    public static RewardedVideoHandler instance;
    bool loaded;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Invoke("LoadVideo", 1f);
    }

    void LoadVideo()
    {
        loaded = true;
        RewardVideoLevels.rewardlevel.OnRewardedVideoLoad();
    }

    public bool isRewardLoaded() => loaded;

    public void ShowRewardBasedVideo(RewardedVideoType type)
    {
        loaded = false;
        Player.Print("rewarded video played");
        if (type == RewardedVideoType.levelreward)
            RewardVideoLevels.rewardlevel.OnRewardedVideoComplete();
        Invoke("LoadVideo", 1f);
    }
}
