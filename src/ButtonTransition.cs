using UnityEngine;

/// <summary>
/// Per-button data for TransitionManager.Transit: the id that picks the action, the press
/// feedback and the objects the action works on.
/// </summary>
public class ButtonTransition : MonoBehaviour
{
	public string id;
	public bool useTransition = true;
	public bool useAudio = true;
	public bool locked;
	public float transitionDelay = 0.1f;
	public float triggerDelay = 0.1f;

	public Sprite pressed;
	public Sprite unpressed;
	public Sprite lockedPressed;
	public Sprite lockedUnpressed;

	public AudioClip clickAudio;
	public AudioClip lockedClickedAudio;

	public GameObject[] dependencies;
}
