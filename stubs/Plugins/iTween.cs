// Plain stand-in for the iTween plugin, written here from its callers in src/Main_script.cs
// (iTween.MoveTo of the chip stacks to the pot).
using UnityEngine;

/// <summary>Kept on the moved object: moves it to the target position over the time, frame by frame.</summary>
public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float duration, startTime;
	bool moving, starting;

	/// <summary>Moves the object to that world position in that many seconds, from its next frame on; a newer move replaces an older one.</summary>
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.to = position;
		tween.duration = time;
		tween.moving = tween.starting = true;
	}

	void Update()
	{
		if (!moving) return;
		if (starting)
		{
			starting = false;
			startTime = Time.time;
			from = transform.position;
		}
		float share = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - startTime) / duration);
		transform.position = from + (to - from) * share;
		moving = share < 1f;
	}
}
