/*
 * Runs a repeating gift timer that is polled on every update event. It measures the time since the
 * stored open time, raises a gift-ready event once that exceeds timeToGift, and then stops
 * checking. OpenGift restarts the timer and saves the new start through PlayerPrefs.
 */
using UnityEngine;

public class GiftManager
{
    static int timeToGift = 900;
    static int openTime;
    /// <summary>
    /// Holds the time elapsed since openTime, not the time left. It stops updating once gift is
    /// true.
    /// </summary>
    static int remainingTime;
    public static bool gift;

    public static void Initialize()
    {
        Telretor.Application.EventsManager.Update += Update;
        // If no open time was ever saved, this is 0, so the elapsed time is simply Now().
        openTime = PlayerPrefs.GetInt("GiftOpenTime", 0);
    }

    static void Update()
    {
        if (!gift)
        {
            remainingTime = Telretor.Times.Now() - openTime;
            if (remainingTime > timeToGift)
            {
                Telretor.Application.EventsManager.OnGiftReady();
                gift = true;
            }
        }
    }

    public static void OpenGift()
    {
        // Persisting the start time keeps the countdown running across restarts.
        openTime = Telretor.Times.Now();
        gift = false;
        PlayerPrefs.SetInt("GiftOpenTime", openTime);
        StatesManager.ChangeState(StatesManager.State.GIFT, 0);
    }

    public static int GetRemainingTime()
    {
        return remainingTime;
    }
    public static int GetOpenTime()
    {
        return openTime;
    }
    public static int GetTimeToGift()
    {
        return timeToGift;
    }
}
