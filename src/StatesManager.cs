/*
 * Keeps the current and previous screen state and turns each change into events. ChangeState
 * records the transition, raises OnStateChanged with the new and old state, then raises the event
 * tied to the new state. States with no event of their own in the switch, such as MENU or GAME,
 * raise only the general one.
 */
using Telretor.Application;
using Telretor.Application.Managers.Abstracts;
using UnityEngine;

public class StatesManager
{
    public enum State
    {
        NONE,
        TUTORIAL,
        LOADING,
        MENU,
        PAUSE,
        GAME,
        FINISH,
        REVIVE,
        SETTINGS,
        STORE,
        LEVELS,
        GAMEOVER,
        COMPLETE,
        GIFT,
        LOSE
    }

    public static State currentState = State.NONE;
    public static State previousState;

    // Methods
    public static void Initialize()
    {
        Subscribe();
    }
    private static void Subscribe(){}
    private static void Unsubscribe(){}

    // Methods
    public static void ChangeState(State state = State.NONE, int parameter = 0)
    {
        // Called with no state, it returns to the previous state and swaps the pair; from PAUSE
        // with previous GAME it goes to GAME and leaves PAUSE as previous.
        if (state == State.NONE)
        {
            state = previousState;
        }

        // Asking for the current state does nothing: no event fires and previousState is kept.
        if (currentState != state)
        {
            previousState = currentState;
            currentState = state;

            EventsManager.OnStateChanged(currentState, previousState);

            switch (currentState)
            {
                case State.MENU: break;
                case State.GAME: break;
                case State.FINISH: break;
                case State.GAMEOVER: break;
                case State.LOADING: EventsManager.OnLoading(); break;
                case State.SETTINGS: EventsManager.OnSettings(); break;
                case State.REVIVE: EventsManager.OnRevive(); break;
                case State.LOSE: 
                    EventsManager.OnLose();
                    // For LOSE, parameter carries a Marker.LoseReason as an int.
                    EventsManager.OnPlayerLose((Marker.LoseReason) parameter);
                    break;
                case State.STORE: EventsManager.OnStore(); break;
                case State.PAUSE: EventsManager.OnPause(); break;
                case State.LEVELS: EventsManager.OnLevels(); break;
                case State.TUTORIAL: EventsManager.OnTutorial(); break;
                case State.COMPLETE: EventsManager.OnComplete(); break;
                case State.GIFT:
                    // For GIFT, parameter 0 raises OnGift, and any other value is passed unchanged
                    // to OnReward.
                    if (parameter == 0)
                    {
                        EventsManager.OnGift();
                    }
                    else
                    {
                        EventsManager.OnReward(parameter);
                    }
                    break;
            }
        }
    }
}
