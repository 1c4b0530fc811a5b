/*
 * Loads a win sound into a static field during Awake, which runs before any Start.
 */
using UnityEngine;

public class winsound : MonoBehaviour {
    /// <summary>
    /// Null if the resource is missing or not an AudioClip, because of the as cast.
    /// </summary>
    public static AudioClip win_sound;
	// Use this for initialization
	void Awake () {
        win_sound = Resources.Load("slot_machine_win_25") as AudioClip;
	}
}
