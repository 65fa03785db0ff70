using UnityEngine;

/// <summary>
/// Seconds elapsed since Start or the last reset.
/// </summary>
public class Timer : MonoBehaviour {

    float startTime;

    public void Start ()
    {
        startTime = Time.time;
    }

    public void reset ()
    {
        startTime = Time.time;
    }

    public float GetElapsedSeconds ()
    {
        return Time.time - startTime;
    }
}
