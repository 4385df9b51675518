/*
 * Moves the local position linearly from start to end over a duration, driven by Update after
 * StartTween, then calls an optional callback once.
 */
using UnityEngine;

public class Tween : MonoBehaviour {

    public Vector3 startPosition, endPosition;
    public float duration = 0.5f, startTime;
    public System.Action complete;

    private bool isTweening = false;

    void Update()
    {
        if (isTweening)
        {
            // Clamping d to duration makes the exact equality below reachable; for example, a
            // duration of 0.5 with 0.7 seconds elapsed gives d 0.5 and a fraction of 1.
            float d = Mathf.Min(Time.time - startTime, duration);
            transform.localPosition = Vector3.Lerp(startPosition, endPosition, d / duration);
            if (d == duration)
            {
                transform.localPosition = endPosition;
                isTweening = false;
                if (complete != null)
                    complete();
            }
        }
    }

    public void StartTween(Vector3 start, Vector3 end, float duration, System.Action callback = null)
    {
        this.startPosition = start;
        this.endPosition = end;
        this.transform.localPosition = start;
        this.duration = duration;
        this.complete = callback;

        isTweening = true;
        this.startTime = Time.time;

    }

}
