using UnityEngine;

/// <summary>
/// On the object named "NextActivate": holds the next zone that the mechanic walks to after
/// picking a tool.
/// </summary>
public class ActiveNextObj : MonoBehaviour {

	public GameObject nextObj;

	public void Active()
	{
		nextObj.SetActive(true);
	}
}
