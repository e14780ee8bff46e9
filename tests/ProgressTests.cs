using System.Linq;
using Telretor;
using Telretor.Application;
using Telretor.Application.Managers;
using UnityEngine;
using Xunit;
using State = StatesManager.State;

[Collection("Game")]
public class ProgressTests
{
    [Fact]
    public void ScoreAndCurrencyAreSavedOnRunEndAndSpendingAtOnce()
    {
        // The values are seeded before LOADING so that the load reads them.
        Storage.SetInt("values.score.best", 10);
        Storage.SetInt("values.currency", 50);
        Game.To(State.LOADING, State.MENU);
        Assert.Equal((0, 10, 50), (CounterManager.values.score.current, CounterManager.values.score.best, CounterManager.values.currency));

        CounterManager.AddScore(11);
        // The best score follows the current score as soon as it is passed, before anything is
        // saved.
        Assert.Equal(11, CounterManager.values.score.best);

        // Earning is not written at once, but spending saves the whole running total: 50 + 5 - 3 =
        // 52.
        CounterManager.AddCurrency(5);
        Assert.Equal(50, PlayerPrefs.GetInt("values.currency"));
        CounterManager.RemoveCurrency(3);
        Assert.Equal(52, PlayerPrefs.GetInt("values.currency"));

        CounterManager.AddCurrency(8);
        Game.To(State.GAME, State.FINISH);
        // FINISH saves both values: best 11, and currency 52 + 8 = 60.
        Assert.Equal((11, 60), (PlayerPrefs.GetInt("values.score.best"), PlayerPrefs.GetInt("values.currency")));

        CounterManager.AddCurrency(1);
        Game.To(State.GAME, State.LOSE);
        // 1.6 s lets the lose flow run on past LOSE, by which time the 61 is saved.
        Game.Run(1.6f);
        Assert.Equal(61, PlayerPrefs.GetInt("values.currency"));
    }

    [Fact]
    public void CompletingLevelsUnlocksSavesAndEndsTheGame()
    {
        var levels = LevelsManager.structure.levels;
        int newest = LevelsManager.lastAvailable;
        LevelsManager.currentLevel = newest;

        string log = Game.Logged(() => EventsManager.OnLevelComplete(2, 80));
        Assert.Equal(newest + 1, LevelsManager.lastAvailable);
        Assert.Equal(LevelsManager.LevelState.UNLOCKED, levels[newest].state);
        Assert.Equal(1, PlayerPrefs.GetInt("Level" + levels[newest].index));
        // The level just played gets the 2 stars. The one after it gets unlocked.
        Assert.Equal(2, PlayerPrefs.GetInt("Stars" + levels[newest - 1].index));
        Assert.Contains("Services.UpdateLeaderboard 0 " + (newest + 1), log);

        // Replaying an earlier level changes only its stars, and only for a better rating.
        EventsManager.OnLevelComplete(3, 100);
        EventsManager.OnLevelComplete(1, 100);
        Assert.Equal(newest + 1, LevelsManager.lastAvailable);
        Assert.Equal(3, levels[newest - 1].stars);

        // The loop goes on until lastAvailable passes the final level.
        while (LevelsManager.lastAvailable <= levels.Count)
        {
            LevelsManager.currentLevel = LevelsManager.lastAvailable;
            EventsManager.OnLevelComplete(1, 100);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("GameCompleted"));
        Assert.All(levels, level => Assert.Equal(LevelsManager.LevelState.UNLOCKED, level.state));

        // The next start plays the last level and still counts the game as completed.
        LevelsManager.Initialize();
        EventsManager.LevelComplete -= LevelsManager.OnLevelComplete;
        // lastAvailable stays one past the end, while currentLevel is held at the final level.
        Assert.Equal((levels.Count + 1, levels.Count), (LevelsManager.lastAvailable, LevelsManager.currentLevel));
        // The finish lies pointsFrequency beyond the last level's distance.
        Assert.Equal(SettingsManager.application.pointsFrequency + levels[levels.Count - 1].distance, LevelsManager.GetFinishZPoint());

        Game.To(State.GAME);
        EventsManager.OnPlayerFinishedLevel(0, 30);
        Game.Run(1.6f);
        // The outcome depends on the finish arguments: (0, 30) ends in GAMEOVER and (2, 90) in
        // COMPLETE.
        Assert.Equal(State.GAMEOVER, StatesManager.currentState);

        Game.To(State.GAME);
        EventsManager.OnPlayerFinishedLevel(2, 90);
        Game.Run(1.6f);
        Assert.Equal(State.COMPLETE, StatesManager.currentState);
    }

    [Fact]
    public void LossPastHalfOffersReviveOnceARun()
    {
        LevelsManager.currentLevel = 1;
        int distance = LevelsManager.structure.levels[0].distance;
        Game.To(State.GAME, State.FINISH, State.GAME);
        int games = GlobalElements.gamesCount;

        // 0.6 of the distance is past half, so the loss offers REVIVE.
        LevelsManager.currentLevelProgress = 0.6f * distance;
        Game.To(State.LOSE);
        // gamesCount rises on entering LOSE, before the delayed transition.
        Assert.Equal(games + 1, GlobalElements.gamesCount);
        Game.Run(1.6f);
        Assert.Equal(State.REVIVE, StatesManager.currentState);

        Game.To(State.GAME, State.LOSE);
        // A second loss in the same run goes straight to GAMEOVER.
        Game.Run(1.6f);
        Assert.Equal(State.GAMEOVER, StatesManager.currentState);

        Game.To(State.GAME);
        // Exactly half is not enough for a revive.
        LevelsManager.currentLevelProgress = 0.5f * distance;
        Game.To(State.LOSE);
        Game.Run(1.6f);
        Assert.Equal(State.GAMEOVER, StatesManager.currentState);
        Assert.Equal(games + 3, GlobalElements.gamesCount);
    }

    [Fact]
    public void GiftOpensAndIsReadyAgainAfterMoreThan900Seconds()
    {
        GiftManager.OpenGift();
        Assert.Equal(State.GIFT, StatesManager.currentState);
        // The open time is kept in seconds. The one-second range allows for a clock tick between
        // the two calls.
        Assert.InRange(PlayerPrefs.GetInt("GiftOpenTime"), Times.Now() - 1, Times.Now());
        Game.Run(0.1f);
        Assert.False(GiftManager.gift);

        // The next start, 901 seconds after the opening.
        bool ready = false;
        EventsManager.GiftReady += () => ready = true;
        // 901 is just over the 900-second wait.
        PlayerPrefs.SetInt("GiftOpenTime", Times.Now() - 901);
        GiftManager.Initialize();
        Game.Run(0.1f);
        Assert.True(ready && GiftManager.gift);
    }
}
