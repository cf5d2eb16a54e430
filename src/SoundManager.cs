using UnityEngine;

/// <summary>
/// GamePlay sounds that MechanicHandler plays, on one source at the "Sound" volume.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioSource soundSource;
	public AudioClip btnClick;
	public AudioClip wrench;
	public AudioClip paint;
	public AudioClip screw;

	void Start () {
		soundSource.volume = PlayerPrefs.GetFloat("Sound");
	}

	public void PlayButtonClick()
	{
		soundSource.PlayOneShot(btnClick);
	}

	public void PlayWrenchSound()
	{
		soundSource.PlayOneShot(wrench);
	}

	public void PaintSound()
	{
		soundSource.PlayOneShot(paint);
	}

	public void PlayScrewSound()
	{
		soundSource.PlayOneShot(screw);
	}
}
