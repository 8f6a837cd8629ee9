using UnityEngine;


/// <summary>
/// This is the Game Timer. You can Start, stop, pause and resume it. 
/// </summary>
public class GameTimer 
{
    //timer variables
    float startTime;
    /// <summary>
    /// elapsedTime stays 0 until UpdateTimer runs after StartTimer.
    /// </summary>
    float elapsedTime;
    float pauseStartTime;
    float pauseTotalTime;
    bool isPaused;

    int minutes;
    int seconds;
    int fraction;



    /// <summary>
    /// A startTime of -1 means not started. UpdateTimer ignores the timer until StartTimer has run.
    /// </summary>
    public GameTimer()
    {
        //set start time to -, so if timer hasnt been started it wont repsond till it has actually been started.
        startTime = -1;
        pauseStartTime = 0;
        pauseTotalTime = 0;
        isPaused = false;
    }

    /// <summary>
    /// Start the timer and resets all  variables 
    /// </summary>
    public void StartTimer()
    {
        // Restarting clears all pause time, so a new run counts from zero.
        startTime = Time.time;
        pauseStartTime = 0;
        pauseTotalTime = 0;
        isPaused = false;
    }

    /// <summary>
    /// Pauses the timer. 
    /// </summary>
    public void Pause()
    {
        if (isPaused == false)
        {
            isPaused = true;
            // Repeated Pause calls keep the first pause start time.
            pauseStartTime = Time.time;
        }
    }

    /// <summary>
    /// Unpauses the timer as long as it's paused. 
    /// </summary>
    public void Unpause()
    {
        if (isPaused == true)
        {
            isPaused = false;
            // Pause time is added only on Unpause. Elapsed time excludes every completed pause.
            pauseTotalTime += (Time.time - pauseStartTime);
        }
    }

    /// <summary>
    /// Updates the timer.  Have to call this every frame it want it to track elapsedTime properly. 
    /// </summary>
    public void UpdateTimer()
    {
        //checks if timer has been started and is not paused, so a pause freezes the time
        if (startTime != -1 && !isPaused)
            elapsedTime = Time.time - startTime - pauseTotalTime;
    }

    /// <summary>
    /// Gets the elapsed time.
    /// </summary>
    /// <returns>The elapsed time as a string but can specifiy formatting (e.g MM:SS:FFF, minutes:seconds:3digitFraction)
    /// Defauult is MM:SS:FFF if no format specified</returns>
    /// <param name="format">The formatting. </param>
    public string GetElapsedTimeAsString(string format = "{0:00}:{1:00}:{2:000}")
    {
        // Example: 125.25 seconds gives 2 minutes, 5 seconds and 250 thousandths, shown as
        // "02:05:250".
        minutes = (int)elapsedTime / 60;
        seconds = (int)elapsedTime % 60;
        fraction = (int)(elapsedTime * 1000f) % 1000;

        return string.Format(format, minutes, seconds, fraction);
    }

    /// <summary>
    /// Gets the elapsed time.
    /// </summary>
    /// <returns>The time elapsed in seconds.</returns>
    public float GetElapsedTime()
    {
        return elapsedTime;
    }


}
