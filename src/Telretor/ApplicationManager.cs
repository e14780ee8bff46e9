/*
 * A Unity component that boots the app and turns gameplay outcomes into state changes. Awake
 * initializes the managers in a fixed order, then subscribes its own handlers; Start enters
 * LOADING, which relies on StatesManager having been initialized, since Unity runs Awake before
 * Start. Both a finished level and a loss wait 1.5 seconds through a DOTween sequence before
 * choosing the next state, and wasReviveOnSession allows at most one revive per run. State changes
 * are mapped to Reset, Resume, GameShow or GameHide, and ToogleGame is the loading toggle that
 * AdManager hands to its ad calls.
 */
using DG.Tweening;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor
{
    using Application;
    namespace Application
    {
        namespace Managers
        {
            public class ApplicationManager : MonoBehaviour
            {
                [Header("ApplicationManager references")]
                public ApplicationSettings applicationSettings;
                public SoundSettings soundSettings;
                public GameObject lineRendererPrefab;
                public Camera cameraMain;

                /// <summary>
                /// Set when a revive is offered and cleared on Finish and GameOver, so a second
                /// loss in the same run goes straight to game over.
                /// </summary>
                private bool wasReviveOnSession;

                protected virtual void Awake()
                {
                    // The order matters: ColorsManager.Initialize reads ItemsManager.allItems, so
                    // it must stay after ItemsManager.Initialize.
                    Telretor.Managers.SubscriptionsManager.SubscribeHandlers();
                    CounterManager.Initialize();
                    LinesManager.Initialize(lineRendererPrefab);
                    SettingsManager.Initialize(applicationSettings, soundSettings);
                    PoolsManager.Initialize();
                    ElementsManager.Initialize();
                    TelretorAppsManager.Initialize();
                    AdManager.Initialize();
                    LoadingManager.Initialize();
                    ServicesManager.Initialize();
                    StatesManager.Initialize();
                    SoundManager.Initialize(soundSettings);
                    VibrationManager.Initialize();
                    LevelsManager.Initialize();
                    ItemsManager.Initialize();
                    TableGenerator.Initialize();
                    PointGenerator.Initialize();
                    RoomGenerator.Initialize();
                    ItemGenerator.Initialize();
                    MusicManager.Initialize(soundSettings);
                    ColorsManager.Initialize();
                    GiftManager.Initialize();

                    // Subscribed after the managers, so handlers they added to the same events in
                    // their Initialize methods run before these.
                    EventsManager.GameOver += OnGameOver;
                    EventsManager.Finish += OnFinish;
                    EventsManager.Lose += OnLose;
                    EventsManager.PlayerFinishedLevel += OnPlayerFinishedLevel;

                    EventsManager.StateChanged += OnStateChanged;
                }

                private void OnPlayerFinishedLevel(int stars, int progressPercents)
                {
                    // For example, stars 0 raises LevelComplete(0, progress) and then enters
                    // GAMEOVER, while any star count above zero enters COMPLETE instead.
                    DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
                    {
                        EventsManager.OnLevelComplete(stars,progressPercents);
                        if(stars > 0)
                        {
                            StatesManager.ChangeState(StatesManager.State.COMPLETE);
                        } else
                        {
                            StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                        }                        
                    });
                }

                private void OnFinish()
                {
                    wasReviveOnSession = false;
                }

                private void OnGameOver()
                {
                    wasReviveOnSession = false;
                }

                private void OnLose()
                {
                    DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
                    {
                        // A revive needs no earlier revive in this run and progress times 10 above
                        // 5: progress 0.6 gives 6 and leads to REVIVE, while 0.5 gives exactly 5
                        // and leads to GAMEOVER.
                        if (!wasReviveOnSession && (LevelsManager.GetLevelDashLineProgress() * 10f > 5f))
                        {
                            wasReviveOnSession = true;
                            StatesManager.ChangeState(StatesManager.State.REVIVE);
                        } else
                        {
                            StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                        }
                    });
                    // Runs at once, while the state change above happens 1.5 seconds later.
                    GlobalElements.gamesCount++;
                }

                private void OnApplicationQuit()
                {
                    // Sets the marker speed in the application settings to zero when the app
                    // quits.
                    SettingsManager.application.markerSpeed = 0f;
                }

                protected void Start()
                {
                    StatesManager.ChangeState(StatesManager.State.LOADING);
                }

                protected virtual void OnApplicationFocus()
                {
                }

                protected virtual void OnApplicationPause()
                {
                    // Only GAME becomes PAUSE; in any other state, pausing the app changes nothing
                    // here.
                    switch (StatesManager.currentState)
                    {
                        case StatesManager.State.GAME:
                            StatesManager.ChangeState(StatesManager.State.PAUSE);
                            break;
                    }
                }

                protected virtual void OnStateChanged(StatesManager.State state, StatesManager.State previousState)
                {
                    // Each state entered raises GameShow or GameHide, except LOADING, which raises
                    // nothing.
                    switch (StatesManager.currentState)
                    {
                        case StatesManager.State.LOADING:
                            break;
                        case StatesManager.State.MENU:
                            // Reset is raised only when the menu is entered from these states, not
                            // when coming back from settings, store, levels or gift.
                            switch (StatesManager.previousState)
                            {
                                case StatesManager.State.NONE:
                                case StatesManager.State.LOADING:
                                case StatesManager.State.PAUSE:
                                case StatesManager.State.FINISH:
                                case StatesManager.State.GAMEOVER:
                                    EventsManager.OnReset();
                                    break;
                            }
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.GAME:
                            switch (StatesManager.previousState)
                            {
                                // Coming back from PAUSE raises Resume before GameShow; entering
                                // GAME from any other state only shows the game.
                                case StatesManager.State.PAUSE:
                                    EventsManager.OnResume();
                                    break;
                            }
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.TUTORIAL:
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.FINISH:
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.SETTINGS:
                            EventsManager.OnGameHide();
                            break;
                        case StatesManager.State.REVIVE:
                            // Line colours are set back to their defaults before the game is shown
                            // for the revive.
                            LinesManager.SetDefaultColors();
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.LOSE:
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.STORE:
                            EventsManager.OnGameHide();
                            break;
                        case StatesManager.State.PAUSE:
                            EventsManager.OnGameShow();
                            break;
                        case StatesManager.State.LEVELS:
                            EventsManager.OnGameHide();
                            break;
                        case StatesManager.State.GIFT:
                            EventsManager.OnGameHide();
                            break;
                        case StatesManager.State.GAMEOVER:
                            EventsManager.OnGameShow();
                            break;
                    }
                }

                /// <summary>
                /// AdManager passes this as its loading toggle: true raises ShowLoading and false
                /// raises HideLoading, each carrying the given continuation.
                /// </summary>
                public static void ToogleGame(bool state, System.Action action)
                {
                    if (state)
                    {
                        EventsManager.OnShowLoading(action);
                    }
                    else
                    {
                        EventsManager.OnHideLoading(action);
                    }
                }

                /// <summary>
                /// An overload for callers with no continuation; it passes an empty lambda so
                /// ShowLoading and HideLoading handlers never receive null.
                /// </summary>
                public static void ToogleGame(bool state)
                {
                    if (state)
                    {
                        EventsManager.OnShowLoading(() => { });
                    }
                    else
                    {
                        EventsManager.OnHideLoading(() => { });
                    }
                }

                protected virtual void Update()
                {
                    // Unity calls this once per frame, and it fans out to the EventsManager.Update
                    // subscribers.
                    EventsManager.OnUpdate();
                }
            }
        }
    }
}
