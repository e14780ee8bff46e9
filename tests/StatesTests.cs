/*
 * Checks the state machine in StatesManager: the values the shared start leaves behind, that each
 * transition raises its events once, that NONE returns to the previous state, and that a pause
 * request only takes effect during GAME.
 */
using Telretor.Application;
using Telretor.Application.Managers;
using UnityEngine;
using Xunit;
using State = StatesManager.State;

[Collection("Game")]
public class StatesTests
{
    [Fact]
    public void StartBringsTheGameToLoadingWithStoreLevelsAndMenuTheme()
    {
        Assert.Equal(State.LOADING, Game.startState);
        Assert.Equal(9, ItemsManager.allItems.Count);
        Assert.Equal(1, Game.startItem);
        Assert.Equal(5, LevelsManager.structure.levels.Count);
        Assert.Equal(1, Game.startLastAvailable);
        Assert.Equal(Game.Sound.menuTheme.volume, Game.startMenuVolume);
    }

    [Fact]
    public void StatesRaiseTheirEventsOnceAndPauseOnlyTheGame()
    {
        Game.To(State.LOADING);
        int resets = 0, menus = 0, changes = 0, resumes = 0;
        EventsManager.Reset += () => resets++;
        EventsManager.Menu += () => menus++;
        EventsManager.StateChanged += (state, previousState) => changes++;
        EventsManager.Resume += () => resumes++;

        Game.To(State.MENU);
        // Going from LOADING to MENU raises Reset and Menu exactly once each.
        Assert.Equal((1, 1), (resets, menus));

        // NONE goes back to the previous state; a menu opened from the menu resets nothing.
        Game.To(State.STORE, State.NONE);
        Assert.Equal(State.MENU, StatesManager.currentState);
        Assert.Equal(1, resets);

        // Entering MENU while already in MENU raises no StateChanged.
        int before = changes;
        Game.To(State.MENU);
        Assert.Equal(before, changes);

        // A pause on the menu leaves the state as it is, while in GAME it switches to PAUSE, and
        // returning to GAME raises Resume once.
        PlayerLoop.SendPause(true);
        Assert.Equal(State.MENU, StatesManager.currentState);
        Game.To(State.GAME);
        PlayerLoop.SendPause(true);
        Assert.Equal(State.PAUSE, StatesManager.currentState);
        Game.To(State.GAME);
        Assert.Equal(1, resumes);
    }
}
