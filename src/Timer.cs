/*
 * Measures game time from Time.time at construction, so it moves on only as frames advance the
 * clock.
 */
using UnityEngine;

public class Timer
{
    private readonly float start;
    private readonly float seconds;

    public Timer(float seconds)
    {
        this.seconds = seconds;
        start = Time.time;
    }

    public bool IsEnded()
    {
        return Time.time - start >= seconds;
    }

    public float GetCompletePercent()
    {
        // A length of zero or less counts as complete. Otherwise 2 s into a 4 s timer gives 0.5,
        // capped at 1.
        return seconds <= 0 ? 1f : System.Math.Min(1f, (Time.time - start) / seconds);
    }
}
