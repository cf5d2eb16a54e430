using UnityEngine;

public class PlayerLookAt : MonoBehaviour {

    /// <summary>
    /// Yaw in degrees that MechanicHandler applies as local Y rotation when the player snaps to
    /// this zone.
    /// </summary>
    public int FaceValue;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public int GetAngle()
    {
        return FaceValue;
    }
}
