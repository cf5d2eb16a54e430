/*
 * Ends a drive when the vehicle enters a trigger tagged "parking": it turns off vehicle audio,
 * freezes the rigidbody by making it kinematic, disables the vehicle controller and asks the
 * UiManager for the final screen.
 */
using UnityEngine;

public class Parking : MonoBehaviour 
{

    Rigidbody rgd;
    UiManager managerScript;

	// Use this for initialization
	void Start () 
	{
        rgd = GetComponent<Rigidbody>();
        managerScript = FindObjectOfType<UiManager>();
	}
	
	// Update is called once per frame
    void Update ()
    {
         
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("parking"))
        {
            GetComponent<EVP.VehicleAudio>().enabled = false;
            rgd.isKinematic = true;
            rgd.GetComponent<EVP.VehicleController>().enabled = false;
            managerScript.ShowFinalScreen();
        }
    }
}
