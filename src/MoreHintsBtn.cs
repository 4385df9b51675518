/*
 * Pulses the scale every frame around 0.8, with x following cosine and y following sine, so the
 * two axes swing out of phase.
 */
using UnityEngine;

public class MoreHintsBtn : MonoBehaviour {
	public float scaleDelta = 0.0625f;
	public float timerSmooth = 8.0f ;
	
	Vector3 scale = new Vector3(1f,1f,1f);
	
	void Update() {
		scale.x = 0.8f + Mathf.Cos(Time.timeSinceLevelLoad*timerSmooth) * scaleDelta;
		scale.y = 0.8f + Mathf.Sin(Time.timeSinceLevelLoad*timerSmooth) * scaleDelta;
		transform.localScale = scale;
	}
}
