using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GamePlay screens: level complete, the test drive's final screen, and the way back to the level
/// selection.
/// </summary>
public class UiManager : MonoBehaviour {

	// Read and cleared by LevelSelection.Start, which then shows the played mode and level again.
	public static bool fromGP;
	public GameObject levelComplete;
	public GameObject finalScreen;

	public void ShowLevelComplete()
	{
		levelComplete.SetActive(true);
		// Opens the next level; LevelSelection.checkModeUnlock opens mode 1 at 7 and mode 2 at 12.
		if(PlayerPrefs.GetInt("Unlocked") < LevelSelection.currentLevel + 1)
			PlayerPrefs.SetInt("Unlocked", LevelSelection.currentLevel + 1);
		// The menus' ads begin after the first finished level.
		PlayerPrefs.SetInt("FirstCycle", 1);
	}

	public void ShowFinalScreen()
	{
		finalScreen.SetActive(true);
	}

	public void BackBtn()
	{
		fromGP = true;
		SceneManager.LoadScene("LevelSelection");
	}
}
