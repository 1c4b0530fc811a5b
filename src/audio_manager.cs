/*
 * Loads a chip sound into a static field when this object starts, so other scripts can read it
 * without a reference.
 */
using UnityEngine;

public class audio_manager : MonoBehaviour {
    /// <summary>
    /// Null until Start runs, or if the resource is missing or not an AudioClip.
    /// </summary>
    public static AudioClip chips_sound;
	// Use this for initialization
	void Start () {
        chips_sound = Resources.Load("pokerchip15") as AudioClip;
	}
}
