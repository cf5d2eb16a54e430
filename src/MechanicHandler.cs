/*
 * Controls the mechanic character in the workshop levels. Trigger zones tagged pick, final,
 * droptyre, tyrepick and tyreadjust snap the character into place, hide the zone, disable the
 * joystick and reveal the next button. Each public button handler sets an Animator bool and uses
 * Invoke to schedule a matching End method. That method clears the bools, swaps visible objects,
 * and either opens the next step or calls TaskComplete for the level complete screen. The tool and
 * task offered depend on LevelManager.selectedLevel. In tyreMode the joystick axes move and turn
 * the character directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using CnControls;
using UnityEngine.UI;

public class MechanicHandler : MonoBehaviour 
{

    public GameObject joystick;
	public GameObject allToosBtn;
	public GameObject toolsBtn;

	public GameObject[] tableTools;
    public GameObject[] insideTools;
    public GameObject[] finalBtns;    
    public GameObject tyreToRemove;
    public GameObject insideTyre;
    public GameObject tyreDropped;
    public GameObject tyreToPick;

    public GameObject tyreDropPos;
    public GameObject tyrePickPos;
    public GameObject tyreAdjustPos;

    public GameObject tyreDropBtn;
    public GameObject tyrePickBtn;
    public GameObject tyreAdjustBtn;
    public GameObject damagePaint;

    public GameObject dentObj;
    public Animator bonnetOpen;
    public GameObject brakeLight;

    public GameObject sprayCone;

    public static bool isMechanicActive = false;
    public static bool tyreMode;
    public Animator busAnim;
    
    PointerEventData eventData;
    Animator anim;
    Vector3 walkVector;

    UiManager managerScript;
    SoundManager soundScript;



	// Use this for initialization
	void Start () 
	{
        // In mechanic mode this hides the dent from phase 2 onward and the paint damage from phase
        // 3 onward.
        SetChanges();
        tyreMode = false;
        if(LevelSelection.currentMode == 1)
            isMechanicActive = true;
        anim = GetComponent<Animator>();
        
        EnableRelaventTool();
        managerScript  = FindObjectOfType<UiManager>();
        soundScript = FindObjectOfType<SoundManager>();
	}
	
	// Update is called once per frame
	void Update () 
    {      
        // Movement is scaled by Time.deltaTime, so speed does not depend on frame rate. The
        // vertical axis walks forward. The horizontal axis adds sideways motion only while
        // vertical is non-zero.
        if (CnInputManager.GetAxis("Vertical") != 0 && tyreMode == true)
        {
            anim.SetBool("tyrewalk",true);
            walkVector = new Vector3(CnInputManager.GetAxis("Horizontal") * Time.deltaTime,0.0f, CnInputManager.GetAxis("Vertical") * Time.deltaTime);
            transform.Translate(walkVector);    
        }  
            

        else if(CnInputManager.GetAxis("Vertical") == 0 && CnInputManager.GetAxis("Horizontal") == 0)
            anim.SetBool("tyrewalk",false);

        if(CnInputManager.GetAxis("Horizontal") != 0 && tyreMode == true)
        {
            // Turning is 100 degrees per second at full horizontal deflection.
            transform.Rotate(0.0f, (CnInputManager.GetAxis("Horizontal") * Time.deltaTime) * 100f, 0.0f);
        }  
            
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().CompareTag("pick"))
		{
			ReachDestination(other.gameObject);
            SetPosRot(other.transform);
			toolsBtn.SetActive(true);
		}

		else if(other.CompareTag("final"))
		{
			ChechAndEnableTask();
			ReachDestination(other.gameObject);
            SetPosRot(other.transform);
            anim.SetBool("task",true);
		}

        else if(other.CompareTag("droptyre"))
        {
            ReachDestination(other.gameObject);
            SetPosRot(other.transform);
            tyreDropBtn.SetActive(true);
        }

        else if(other.CompareTag("tyrepick"))
        {
            ReachDestination(other.gameObject);
            SetPosRot(other.transform);
            anim.SetBool("task",true);
            anim.SetBool("tyre",true);
            tyrePickBtn.SetActive(true);
        }

        else if(other.CompareTag("tyreadjust"))
        {
            ReachDestination(other.gameObject);
            SetPosRot(other.transform);
            tyreAdjustBtn.SetActive(true);
        }
	}
    

    void DisableJoystick()
    {
        joystick.SetActive(false);
		// Sends a pointer-up and recentres the second child, the knob, so the joystick does not
		// keep its last input while hidden.
		joystick.GetComponent<SimpleJoystick>().OnPointerUp(eventData);
		joystick.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f,0.0f);
    }

    void EnableJoystick()
    {
        joystick.SetActive(true);
    }

	void ReachDestination(GameObject obj)
    {
        DisableJoystick();
		anim.SetBool("task",true);
        obj.SetActive(false);
	}

    void SetPosRot(Transform tar)
    {
        transform.position = tar.position;
        // The target must carry a PlayerLookAt component; its value becomes the character's yaw in
        // degrees.
        int angle = tar.GetComponent<PlayerLookAt>().GetAngle();
        this.gameObject.transform.localEulerAngles = new Vector3(0,angle,0);
    }

    IEnumerator EnableInsideTools(int i)
    {
        // Waits 2.5 seconds into the pick animation, then swaps the table tool for the hand-held
        // copy and returns the animator to idle.
        yield return new WaitForSeconds(2.5f);
		tableTools[i].SetActive(false);
        insideTools[i].SetActive(true);
        anim.SetBool("pick",false);
        anim.SetBool("task",false);
    }

	void EnableRelaventTool()
	{
		// Phases 0 to 4 each enable the tool button at the same child index; any other value
		// enables none here.
		switch(LevelManager.selectedLevel)
		{
			case 0:
				allToosBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
				allToosBtn.transform.GetChild(0).GetComponent<Animator>().enabled = true;
			break;
			case 1:
				allToosBtn.transform.GetChild(1).GetComponent<Button>().interactable = true;
				allToosBtn.transform.GetChild(1).GetComponent<Animator>().enabled = true;
			break;
			case 2:
				allToosBtn.transform.GetChild(2).GetComponent<Button>().interactable = true;
				allToosBtn.transform.GetChild(2).GetComponent<Animator>().enabled = true;
			break;
			
			case 3:
				allToosBtn.transform.GetChild(3).GetComponent<Button>().interactable = true;
				allToosBtn.transform.GetChild(3).GetComponent<Animator>().enabled = true;
			break;
			case 4:
				allToosBtn.transform.GetChild(4).GetComponent<Button>().interactable = true;
				allToosBtn.transform.GetChild(4).GetComponent<Animator>().enabled = true;
			break;
		}
	}

	void ChechAndEnableTask()
	{
		// Phases 1 to 4 map to finalBtns 2 to 5. Index 1 is the second step of phase 0:
		// EndWrenchAnimation shows it and EndTyreRemove hides it.
		if(LevelManager.selectedLevel == 0)
		{
			finalBtns[0].SetActive(true);
		}

		else if(LevelManager.selectedLevel == 1)
		{
			finalBtns[2].SetActive(true);
		}

        else if(LevelManager.selectedLevel == 2)
        {
            finalBtns[3].SetActive(true);
        }

        else if(LevelManager.selectedLevel == 3)
        {
            finalBtns[4].SetActive(true);
        }

        else if(LevelManager.selectedLevel == 4)
        {
            finalBtns[5].SetActive(true);
        }
	}

    void ActiveNext()
    {
        if(GameObject.Find("NextActivate"))
            GameObject.Find("NextActivate").GetComponent<ActiveNextObj>().Active();
    }

    void DownCapsule()
    {
        GetComponent<CapsuleCollider>().height = 1;
    }


    void UpCapsule()
    {
        GetComponent<CapsuleCollider>().height = 1.85f;
    }

    /// <summary>
    /// Phase 0 is a chain: wrench, remove tyre, carry it to the drop zone, drop it, pick the new
    /// tyre, carry it back and adjust. Each End method below turns on the next zone or button.
    /// </summary>
    void EndWrenchAnimation()
    {
        insideTools[0].SetActive(false);
        finalBtns[0].SetActive(false);
        finalBtns[1].SetActive(true);

    }

    void PlayWrench()
    {
        soundScript.PlayWrenchSound();
    }

    void EndTyreRemove()
    {
        // The tyre is now shown on the character. tyreMode lets Update move it, and the drop zone
        // is only activated at this point.
        anim.SetBool("tyreremove",false);
        anim.SetBool("tyreidle",true);
       
        EnableJoystick();
        tyreMode = true;
        tyreToRemove.SetActive(false);
        insideTyre.SetActive(true);
        
        tyreDropPos.SetActive(true);
        finalBtns[1].SetActive(false);
    }

    void EndTyreDrop()
    {
        
        anim.SetBool("tyredrop",false);
        anim.SetBool("tyreidle",false);
        anim.SetBool("tyre",false);
        anim.SetBool("task",false);
        tyreMode = false;
        insideTyre.SetActive(false);
        tyreDropped.SetActive(true);
        EnableJoystick();
        tyrePickPos.SetActive(true);
        tyreDropBtn.SetActive(false);
    }

    void EndTyrePick()
    {
        tyreMode = true;
        EnableJoystick();  
        anim.SetBool("picktyre",false); 
        anim.SetBool("tyreidle",true);
        tyreAdjustPos.SetActive(true);  
        tyrePickBtn.SetActive(false);
        insideTyre.SetActive(true);
        
        tyreToPick.SetActive(false);  
    }

    void EndTyreAdjust()
    {
        insideTyre.SetActive(false);
        // The carried tyre is hidden and the car's tyre object shown again. Completion follows 2
        // seconds later.
        tyreToRemove.SetActive(true);  
        Invoke("TaskComplete",2f);
    }

    void TaskComplete()
    {
        managerScript.ShowLevelComplete();
    }

    void EndPaintSpray()
    {
        soundScript.PaintSound();
        damagePaint.SetActive(false);
        Invoke("TaskComplete",2f);
    }

    void EndHammer()
    {
        dentObj.SetActive(false);
        Invoke("TaskComplete",2f);
    }

    void EndOilDrop()
    {
        Invoke("TaskComplete",4f);

    }

    void EndBrakeLight()
    {
        soundScript.PlayScrewSound();
        brakeLight.SetActive(true);
        Invoke("TaskComplete",2f);

    }

    void SetChanges()
    {
        if(LevelSelection.currentMode == 1)
        {
            if(LevelManager.selectedLevel > 1)
                dentObj.SetActive(false);
            if(LevelManager.selectedLevel > 2)
                damagePaint.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the tool panel. PickTool then closes it, plays the pick animation, swaps the tool at
    /// 2.5 seconds and re-enables the joystick at 3 seconds.
    /// </summary>
    public void PickToolsBtn()
    {
        soundScript.PlayButtonClick();
        toolsBtn.SetActive(false);
        allToosBtn.SetActive(true);
    }

	public void PickTool(string str)
	{
		soundScript.PlayButtonClick();
		allToosBtn.SetActive(false);
        ActiveNext();
		anim.SetBool("pick",true);        
        Invoke("EnableJoystick",3f);
		
		// Tool names map to indices 0 to 4 in tableTools and insideTools. An unknown name still
		// plays the pick animation and re-enables the joystick but swaps no tool.
		if(str == "wrench")
		{
			StartCoroutine(EnableInsideTools(0));
		}

		else if(str == "hammer")
		{
			StartCoroutine(EnableInsideTools(1));
		}

		else if(str == "spray")
		{
			StartCoroutine(EnableInsideTools(2));
		}

        else if(str == "oil")
        {
            StartCoroutine(EnableInsideTools(3));
        }

        else if(str == "screw")
        {
            StartCoroutine(EnableInsideTools(4));
        }		
	}

    public void WrenchAnimationPlay()
    {
        soundScript.PlayButtonClick();
        anim.SetBool("wrench",true);
        // The wrench sound plays at 2 seconds and the step ends at 5. Timing comes from these
        // fixed Invoke delays, not from the animation finishing.
        Invoke("PlayWrench",2f);
        Invoke("EndWrenchAnimation",5f);
    }

    public void RemoveTyreAnimPlay()
    {
        soundScript.PlayButtonClick();
        anim.SetBool("tyre",true);
        anim.SetBool("tyreremove",true);
        Invoke("EndTyreRemove",3f);
    }

    public void DropTyre()
    {
        soundScript.PlayButtonClick();
        anim.SetBool("tyredrop",true);
        Invoke("EndTyreDrop",1f);
    }

    public void TyrePickAnimPlay()
    {
        soundScript.PlayButtonClick();
        anim.SetBool("picktyre",true);      
        Invoke("EndTyrePick",1.5f);       
    }

    public void TyreAdjustAnimPlay()
    {
        soundScript.PlayButtonClick();
        // Uses the same tyredrop animator bool as DropTyre.
        anim.SetBool("tyredrop",true);
        Invoke("EndTyreAdjust",1.5f);
    }

    public void PaintAnimPlay()
    {
        Invoke("EnableCone",1f);
        
        soundScript.PlayButtonClick();
        anim.SetBool("spray",true);
        Invoke("EndPaintSpray",3f);
    }

    void EnableCone()
    {
        sprayCone.SetActive(true);
    }
    public void HammerAnimPlay()
    { 
        soundScript.PlayButtonClick();
        anim.SetBool("hammar",true);
        Invoke("EndHammer",5f);
    }


    public void OilDropAnim()
    {
        soundScript.PlayButtonClick();

        // Enables the bus and bonnet animators along with the character's oil animation;
        // completion follows via EndOilDrop after 4 more seconds.
        busAnim.enabled = true;
        anim.SetBool("oildrop",true);
        bonnetOpen.enabled = true;
        Invoke("EndOilDrop",3f);

    }

    public void LightAnimPlay()
    {
        
        soundScript.PlayButtonClick();
        anim.SetBool("screw",true);
        Invoke("EndBrakeLight",3f);
    }

}
