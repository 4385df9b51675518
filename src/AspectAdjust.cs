/*
 * Moves this object's local position to one of six inspector-set vectors, chosen by the screen's
 * width-to-height ratio. The ratio is classified once into a static field that every instance
 * shares, so later instances reuse it. In the editor, a coroutine reclassifies and repositions
 * every second so that window resizes take effect.
 */
using System.Collections;
using UnityEngine;

public class AspectAdjust : MonoBehaviour 
{
	public static ScreenAspect curAspectRatio = ScreenAspect.None;
	
	public Vector3 pos5_4;
	public Vector3 pos4_3;
	public Vector3 pos3_2;
	public Vector3 pos16_10;
	public Vector3 pos5_3;
	public Vector3 pos16_9;

	private static void CalculateAspect()
	{
		// Ratios are tested in ascending order. Anything matching none of the five listed falls to
		// 16:9, including ratios narrower than 5:4. For example, 1024x768 gives 1.3333334 and
		// matches 4:3.
		if(IsApproxEqual(Screen.width * 1f / Screen.height, 1.25f)) {
			curAspectRatio = ScreenAspect.ASPECT_5_4;
		}else if(IsApproxEqual(Screen.width * 1f / Screen.height, 1.3333334f)) {
			curAspectRatio = ScreenAspect.ASPECT_4_3;
		}else if(IsApproxEqual(Screen.width * 1f / Screen.height, 1.5f)) {
			curAspectRatio = ScreenAspect.ASPECT_3_2;
		}else if(IsApproxEqual(Screen.width * 1f / Screen.height, 1.6f)) {
			curAspectRatio = ScreenAspect.ASPECT_16_10;
		}else if(IsApproxEqual(Screen.width * 1f / Screen.height, 1.6666666f)) {
			curAspectRatio = ScreenAspect.ASPECT_5_3;
		}else {
			curAspectRatio = ScreenAspect.ASPECT_16_9;
		}

	}
	
	private static bool IsApproxEqual(float a, float b)
	{
		float delta = a - b;
		
		// Squaring the difference gives a tolerance of about 0.0032 on either side, since the
		// square root of 0.00001 is about 0.00316. For example, 1.5 against 1.6 differs by 0.1,
		// which squares to 0.01, so they are not equal.
		return delta * delta <= 0.00001f;
		
	}

	void Awake()
	{
		// The field is None only until the first instance classifies the screen.
		if(curAspectRatio == ScreenAspect.None)
		{
			CalculateAspect();
		}
		
		ChangePosition();
		
		if(Application.isEditor)
		{
			StartCoroutine(HandleAspectChange());
		}
	}
	
	IEnumerator HandleAspectChange()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			CalculateAspect();
			ChangePosition();
		}
	}
	
	void ChangePosition()
	{
		switch(curAspectRatio)
		{
			case ScreenAspect.ASPECT_5_4:
				transform.localPosition = pos5_4;
				break;
			case ScreenAspect.ASPECT_4_3:
				transform.localPosition = pos4_3;
				break;
			case ScreenAspect.ASPECT_3_2:
				transform.localPosition = pos3_2;
				break;
			case ScreenAspect.ASPECT_16_10:
				transform.localPosition = pos16_10;
				break;
			case ScreenAspect.ASPECT_5_3:
				transform.localPosition = pos5_3;
				break;
			case ScreenAspect.ASPECT_16_9:
				transform.localPosition = pos16_9;
				break;
		}
	}

}
