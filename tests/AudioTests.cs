using System.Linq;
using Telretor;
using Telretor.Application;
using Telretor.Application.Managers;
using Telretor.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using State = StatesManager.State;

/// <summary>
/// Every test class joins the "Game" collection, so xUnit runs them one at a time over the same
/// static game state.
/// </summary>
[Collection("Game")]
public class AudioTests
{
    [Fact]
    public void ThemesCrossFadeUnlessMusicIsOff()
    {
        Music.state = Music.State.ON;
        Game.To(State.LOADING, State.MENU);
        Game.Run(2f);
        Node menu = Game.Theme(Game.Sound.menuTheme);
        Node game = Game.Theme(Game.Sound.gameTheme);
        // After 2 seconds in MENU the menu theme has settled at its configured volume.
        Assert.Equal(Game.Sound.menuTheme.volume, menu.source.volume);

        Game.To(State.GAME);
        Game.Run(0.25f);
        // At 0.25 s into the switch, both themes sit strictly between silence and full volume. The
        // 0.01 margins make an instant cut fail.
        Assert.InRange(menu.source.volume, 0.01f, Game.Sound.menuTheme.volume - 0.01f);
        Assert.InRange(game.source.volume, 0.01f, Game.Sound.gameTheme.volume - 0.01f);
        // At 0.25 + 1.1 = 1.35 s the cross-fade is over.
        Game.Run(1.1f);
        Assert.Equal((0f, Game.Sound.gameTheme.volume), (menu.source.volume, game.source.volume));

        // Music off mid-fade stops the fade at once; while off, a state change fades nothing.
        Game.To(State.MENU);
        Game.Run(0.25f);
        Music.state = Music.State.OFF;
        // The stored state changes before the notification, in the same order as when music is
        // switched back on below.
        MusicManager.OnMusicSetActive(false);
        Game.To(State.GAME);
        Game.Run(2f);
        Assert.Equal((0f, 0f), (menu.source.volume, game.source.volume));

        Music.state = Music.State.ON;
        MusicManager.OnMusicSetActive(true);
        // No Run here: turning music back on restores the current state's theme at full volume at
        // once.
        Assert.Equal((0f, Game.Sound.gameTheme.volume), (menu.source.volume, game.source.volume));
    }

    [Fact]
    public void EffectsPlayTheirClips()
    {
        Node coin = Game.Played(EventsManager.OnCoinCollected);
        Assert.Same(Game.Sound.coinCollect.clip, coin.source.clip);
        Assert.True(coin.source.isPlaying);
        // Pitch is drawn afresh within the clip's own random range.
        Assert.InRange(coin.source.pitch, Game.Sound.coinCollect.minRandomPitch, Game.Sound.coinCollect.maxRandomPitch);

        Assert.Same(Game.Sound.fallDeath.clip, Game.Played(() => EventsManager.OnPlayerLose(Marker.LoseReason.FALL)).source.clip);
        Assert.Same(Game.Sound.obstacleDeath.clip, Game.Played(() => EventsManager.OnPlayerLose(Marker.LoseReason.OBSTACLE)).source.clip);
        Assert.Same(Game.Sound.noInkDeath.clip, Game.Played(() => EventsManager.OnPlayerLose(Marker.LoseReason.NO_INK)).source.clip);

        Line line = PoolsManager.CreateElement<Line>();
        line.lastPointPositionZ = MarkerManager.Instance.marker.transform.position.z + 5f;
        Node pulse = Game.Played(() => EventsManager.OnPerfectModeNodePulsation(line));
        // These are the expected volume and pitch for a line ending 5 units ahead of the marker.
        Assert.Equal((0.75f, 0.25f), (pulse.source.volume, pulse.source.pitch));
    }

    [Fact]
    public void ButtonsAndTogglesPlayTheirSounds()
    {
        Telretor.Entities.Button button = new GameObject("Button").AddComponent<Telretor.Entities.Button>();
        Assert.Same(Game.Sound.defaultButtonClick.clip, Game.Played(() => button.OnPointerClick(new PointerEventData())).source.clip);
        button.useCustomSounds = true;
        button.pointerClickSound = Game.Sound.itemBuy;
        Assert.Same(Game.Sound.itemBuy.clip, Game.Played(() => button.OnPointerClick(new PointerEventData())).source.clip);

        Toggle toggle = new GameObject("Toggle").AddComponent<Toggle>();
        Assert.Same(Game.Sound.switchOn.clip, Game.Played(() => toggle.OnPointerClick(new PointerEventData())).source.clip);

        // A second toggle click and a button with static handlers off must add no pooled node.
        int nodes = PoolsManager.GetPoolElements<Node>().Count();
        toggle.OnPointerClick(new PointerEventData());
        button.disableStaticHandlers = true;
        button.OnPointerClick(new PointerEventData());
        Assert.Equal(nodes, PoolsManager.GetPoolElements<Node>().Count());
    }

    [Fact]
    public void DashLineStreaksSetTheVibration()
    {
        // A streak of 2 gives Light, 3 gives Medium, and 1 falls back to the plain vibrate.
        Assert.Equal("Vibration.Vibrate Light", Game.Logged(() => EventsManager.OnPlayerTouchedDashLine(2)).Trim());
        Assert.Equal("Vibration.Vibrate Medium", Game.Logged(() => EventsManager.OnPlayerTouchedDashLine(3)).Trim());
        Assert.Equal("Vibration.Vibrate", Game.Logged(() => EventsManager.OnPlayerTouchedDashLine(1)).Trim());
    }
}
