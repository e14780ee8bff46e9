/*
 * Drives the services layer through the shared Game host and checks banner hiding, the ad flow
 * around finishing and losing, and the callbacks of promotion, rewarded video, leaderboards,
 * share, purchase and restore. Each test moves between states with Game.To, advances time with
 * Game.Run, and searches the log text that Game.Logged captures. Internet.status and Ad.result are
 * static, so the tests that change them reset them at the end, and the Game collection keeps these
 * tests from running in parallel with others that use the same state.
 */
using Telretor.Application;
using Telretor.Application.Managers;
using Telretor.Platform;
using Xunit;
using State = StatesManager.State;

[Collection("Game")]
public class ServicesTests
{
    [Fact]
    public void BannerIsHiddenOnMenusAndLoading()
    {
        // Returning to MENU after each screen means every loop iteration enters its screen from
        // the same state.
        Game.To(State.LOADING, State.MENU);
        foreach (State state in new[] { State.STORE, State.SETTINGS, State.LEVELS, State.GIFT })
        {
            Assert.Contains("Ad.Hide BANNER", Game.Logged(() => Game.To(state)));
            Game.To(State.MENU);
        }
        // The banner is also hidden when the loading overlay is raised directly as an event rather
        // than reached through a state change.
        Assert.Contains("Ad.Hide BANNER", Game.Logged(() => EventsManager.OnShowLoading(() => { })));
    }

    [Fact]
    public void FinishAndGameOverComeThroughTheAdFlowOnlyAfterARun()
    {
        // The handlers count every raise during this test, so each total includes the entry that
        // was reached without a preceding run.
        int finishes = 0, gameOvers = 0;
        EventsManager.Finish += () => finishes++;
        EventsManager.GameOver += () => gameOvers++;

        Game.To(State.MENU, State.GAME);
        Assert.Contains("Ad.OnFinish", Game.Logged(() => Game.To(State.FINISH)));
        Game.To(State.MENU);
        Assert.DoesNotContain("Ad.OnFinish", Game.Logged(() => Game.To(State.FINISH)));
        // Both FINISH entries raise Finish, giving two, but only the one that follows GAME goes
        // through the ad.
        Assert.Equal(2, finishes);

        Game.To(State.MENU, State.GAME, State.LOSE);
        // After LOSE, running 1.6 seconds lets the game move on by itself, and because that step
        // follows a run it goes through the ad; it is the first of the two GameOver raises.
        Assert.Contains("Ad.OnFinish", Game.Logged(() => Game.Run(1.6f)));
        Game.To(State.MENU);
        Assert.DoesNotContain("Ad.OnFinish", Game.Logged(() => Game.To(State.GAMEOVER)));
        Assert.Equal(2, gameOvers);
    }

    [Fact]
    public void PromotionAndRewardedVideoReportTheAd()
    {
        bool? result = null;
        // With no connection, the promotion fails at once, before any time passes.
        Internet.status = Internet.Type.NONE;
        ServicesManager.ShowPromotion(r => result = r);
        Assert.False(result);

        Internet.status = Internet.Type.WIFI;
        result = null;
        ServicesManager.ShowPromotion(r => result = r);
        // Once online, the result arrives only after the game has run a little.
        Game.Run(0.1f);
        Assert.True(result);

        result = null;
        ServicesManager.ShowIncentivized(r => result = r);
        Game.Run(0.1f);
        Assert.False(result);

        // With Ad.result set to Skipped, the rewarded video reports true.
        Ad.result = Ad.EventType.Skipped;
        ServicesManager.ShowIncentivized(r => result = r);
        Game.Run(0.1f);
        // Resets the static ad and connection state for later tests in the collection.
        Ad.result = Ad.EventType.Error;
        Internet.status = null;
        Assert.True(result);
    }

    [Fact]
    public void LeaderboardsAndShareCallBack()
    {
        bool? leaderboards = null, share = null;
        Internet.status = Internet.Type.NONE;
        ServicesManager.ShowLeaderboards(r => leaderboards = r);
        Assert.False(leaderboards);

        // The signed-out leaderboard service reports false through the callback.
        Internet.status = Internet.Type.WIFI;
        leaderboards = null;
        ServicesManager.ShowLeaderboards(r => leaderboards = r);
        Game.Run(0.1f);
        Assert.False(leaderboards);

        // The share completes between 1.9 and 2.2 seconds, so the first check still sees no
        // result.
        string log = Game.Logged(() =>
        {
            ServicesManager.MakeShare(r => share = r);
            Game.Run(1.9f);
            Assert.Null(share);
            Game.Run(0.3f);
        });
        Internet.status = null;
        Assert.True(share);
        // The share text reports one fewer completed level than LevelsManager.lastAvailable.
        Assert.Contains("completed " + (LevelsManager.lastAvailable - 1) + " levels", log);
    }

    [Fact]
    public void PurchaseAndRestoreFailAgainstTheUnpaidStore()
    {
        bool? purchase = null, restore = null;
        // Both requests are answered within 0.1 seconds, and both fail.
        ServicesManager.Purchase("any", r => purchase = r);
        ServicesManager.Restore(r => restore = r);
        Game.Run(0.1f);
        Assert.False(purchase);
        Assert.False(restore);
    }
}
