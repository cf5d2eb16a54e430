/*
 * Runs one gameplay session from the mode and level picked on the selection screen. Start turns
 * the global level index into a phase index within the mode and turns on that phase's object and
 * the mode's scene objects. In driving mode it also enables touch camera control, at once or after
 * eight seconds on the first level. Other scripts report progress through TaskDone. When the count
 * reaches the phase's totalTasks, the UiManager's completion screen is shown after a delay.
 * selectedLevel is static, so other scripts read the phase index computed here.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	
	public static int selectedLevel;
	public Modes[] mode;
	UiManager uiScript;
	public GameObject rpmSlider;
	public GameObject infraRedBtn;
    public GameObject dummyBus;
    public Animator doorAnim;
    public GameObject touchCam;

	int currentTasks;

	void Start () {
		// SetRelevantLevel must run before the phase lookup below, because it fills selectedLevel,
		// which indexes the phase array.
		SetRelevantLevel();
		Time.timeScale = 1f;
		mode[LevelSelection.currentMode].phase[selectedLevel].phaseObject.SetActive (true);
        uiScript = FindObjectOfType<UiManager>();
		ActiveModeObjects();
        if(LevelSelection.currentMode == 0)
        {
            if(LevelSelection.currentLevel != 0)
                touchCam.SetActive(true);
            else
                Invoke("EnableTouchCam",8f);
        }	
	}

    void EnableTouchCam()
    {
        touchCam.SetActive(true);
    }

	public void TaskDone()
	{
		currentTasks ++;
		// The test is equality, so TaskDone calls past totalTasks never schedule a second
		// completion.
		if(currentTasks == mode[LevelSelection.currentMode].phase[selectedLevel].totalTasks)
		{
			// Driving levels 1 and 2 reveal an extra control first and wait 8 seconds instead of 4
			// before completion.
			if(LevelSelection.currentMode == 0 && LevelSelection.currentLevel == 2)
            {
                infraRedBtn.SetActive(true);
				Invoke("GameComplete",8f);
            }
			else if(LevelSelection.currentMode == 0 && LevelSelection.currentLevel == 1)
            {
                rpmSlider.SetActive(true);
                Invoke("GameComplete",8f);
            }
			else
				Invoke("GameComplete",4f);			
		}

	}

	void GameComplete()
	{
		uiScript.ShowLevelComplete();
	}
	[System.Serializable]
	public class Modes
	{
		public ModeType modeType;
		public Phases[] phase;
		public GameObject[] modeObjects;
	}

	[System.Serializable]
	public class Phases
	{

		public int totalTasks;
		public Transform[] camPosition;
		public GameObject phaseObject;
	}

	void ActiveModeObjects()
	{ 
		if(selectedLevel == 0 || LevelSelection.currentMode == 1||LevelSelection.currentMode == 2)
		{
			foreach(GameObject thisObj in mode[LevelSelection.currentMode].modeObjects)
			{
				thisObj.SetActive(true);
			}			
		}

		if(LevelSelection.currentMode == 0)
		{
            mode[0].modeObjects[2].SetActive(true);
            if(LevelSelection.currentLevel > 0)
			    mode[0].modeObjects[2].transform.parent.gameObject.SetActive(true);

            if(LevelSelection.currentLevel > 1)
                rpmSlider.SetActive(true);

            if(LevelSelection.currentLevel >= 3)
                infraRedBtn.SetActive(true);

			
		}

        if(LevelSelection.currentMode == 2)
        {
            Debug.Log("Coming here");
            dummyBus.SetActive(false);
            doorAnim.enabled = true;
        } 
	}

	/// <summary>
	/// Mechanic levels use global indices from 7, so 7 is subtracted; level 9 becomes phase 2. Test
	/// drive always uses phase 0. For any other mode value, selectedLevel keeps its earlier static
	/// value.
	/// </summary>
	void SetRelevantLevel()
	{
		if(LevelSelection.currentMode == 0)
			selectedLevel = LevelSelection.currentLevel;
		else if(LevelSelection.currentMode == 1)
			selectedLevel = LevelSelection.currentLevel - 7;
		else if(LevelSelection.currentMode == 2)	
			selectedLevel = 0;	
	}
}

public enum ModeType
{
	driving,
	mechanic, 
	testDrive
};
