/*
 * The screen wave the controller props raise on the main camera. PlayAnimation starts a wave at a
 * world position; each frame the wave's radius grows until duration runs out. Drawing it is the
 * renderer's part, which is not rebuilt: the camera only keeps the wave's state.
 */
using UnityEngine;

public class ControllerWave : MonoBehaviour {
	public float duration = 1f;
	public float maxRadius = 10f;

	public Vector2 center { get; private set; }
	public float radius { get; private set; }
	public bool playing { get; private set; }
	float mElapsed;

	public void PlayAnimation(Vector2 pos)
	{
		center = pos;
		radius = 0;
		mElapsed = 0;
		playing = true;
	}

	void Update () {
		if (!playing)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		radius = maxRadius * Mathf.Clamp01(mElapsed / duration);
		playing = mElapsed < duration;
	}
}
