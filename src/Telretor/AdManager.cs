/*
 * Ties ad calls to the app's screen changes. Initialize subscribes handlers to EventsManager.
 * Opening the store, settings, levels, gift, reward or loading screens only hides the banner,
 * while state changes to menu, game, finish and game over go through the matching Ad call. Each of
 * those calls receives a callback that raises the corresponding EventsManager event again, plus
 * ApplicationManager.ToogleGame, which raises ShowLoading or HideLoading. Finish and GameOver skip
 * the Ad call and are raised directly when the previous state was not part of play.
 */
using System;

namespace Telretor
{
    using Application;
    using Platform;
    namespace Application
    {
        namespace Managers
        {
            public static class AdManager
            {
                // --------------------------------------------------------------------------------------------- METHODS
                public static void Initialize()
                {
                    EventsManager.Store += OnStore;
                    EventsManager.Settings += OnSettings;
                    EventsManager.Levels += OnLevels;
                    EventsManager.Gift += OnGift;
                    EventsManager.Reward += OnReward;
                    EventsManager.ShowLoading += OnShowLoading;
                    EventsManager.HideLoading += OnHideLoading;
                    EventsManager.StateChanged += OnStateChanged;
                }

                private static void OnMenu()
                {
                    // Hides the banner first, then hands Ad a callback that raises Menu again,
                    // along with the loading toggle.
                    Ad.Hide(Ad.Type.BANNER);

                    Ad.OnMenu(action => EventsManager.OnMenu(), ApplicationManager.ToogleGame);
                }

                private static void OnGame()
                {
                    Ad.Hide(Ad.Type.BANNER);

                    Ad.OnGame(action => EventsManager.OnGame(), ApplicationManager.ToogleGame);
                }

                private static void OnFinish()
                {
                    // Routes on the state being left, not the one entered: only leaving GAME or
                    // REVIVE goes through Ad.OnFinish, and every other previous state raises
                    // Finish immediately.
                    switch (StatesManager.previousState)
                    {
                        default:
                            EventsManager.OnFinish();
                            break;
                        case StatesManager.State.GAME:
                        case StatesManager.State.REVIVE:
                            Ad.OnFinish(action => EventsManager.OnFinish(), ApplicationManager.ToogleGame);
                            break;
                    }
                }

                private static void OnGameOver()
                {
                    // Same routing as OnFinish with LOSE added; it reuses Ad.OnFinish, but its
                    // callback raises GameOver instead of Finish.
                    switch (StatesManager.previousState)
                    {
                        default:
                            EventsManager.OnGameOver();
                            break;
                        case StatesManager.State.GAME:
                        case StatesManager.State.REVIVE:
                        case StatesManager.State.LOSE:
                            Ad.OnFinish(action => EventsManager.OnGameOver(), ApplicationManager.ToogleGame);
                            break;
                    }
                }

                private static void OnStore()
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                private static void OnSettings()
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                private static void OnLevels()
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                private static void OnGift()
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                /// <summary>
                /// The reward amount is not read; any reward only hides the banner.
                /// </summary>
                private static void OnReward(int reward)
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                /// <summary>
                /// The passed action is not run here; it is left to other subscribers of
                /// ShowLoading.
                /// </summary>
                private static void OnShowLoading(Action action)
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                private static void OnHideLoading(Action action)
                {
                    Ad.Hide(Ad.Type.BANNER);
                }

                private static void OnStateChanged(StatesManager.State state, StatesManager.State previousState)
                {
                    // For any state other than these four, this handler makes no ad call.
                    switch (state)
                    {
                        case StatesManager.State.MENU:
                            OnMenu();
                            break;
                        case StatesManager.State.GAME:
                            OnGame();
                            break;
                        case StatesManager.State.FINISH:
                            OnFinish();
                            break;
                        case StatesManager.State.GAMEOVER:
                            OnGameOver();
                            break;
                    }
                }
            }
        }
    }
}
