using UnityEngine;

/// <summary>
/// Counts down a number of seconds of scaled game time, so it stands still while the game is
/// paused.
/// </summary>
public class CountdownTimer
{
    public float TotalDuration { get; private set; }
    public bool Finished { get; private set; }
    public float RemainingSeconds
    {
        get { return started ? Mathf.Max(0, TotalDuration - (Time.time - startTime)) : TotalDuration; }
    }

    private bool started;
    private float startTime;

    public CountdownTimer(float seconds)
    {
        TotalDuration = seconds;
    }

    public void Start()
    {
        started = true;
        startTime = Time.time;
        Finished = false;
    }

    public void Restart()
    {
        Start();
    }

    /// <summary>
    /// Answers whether the timer has run out; a timer that was never started never finishes.
    /// </summary>
    public bool Update()
    {
        if (started && RemainingSeconds <= 0)
        {
            Finished = true;
        }
        return Finished;
    }
}
