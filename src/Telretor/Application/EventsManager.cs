/*
 * A central static hub of events that decouples the game's managers. A component raises an event
 * by calling the matching On method, and every handler added with += runs synchronously, in the
 * order it subscribed. Each raiser uses a null-conditional invoke, so raising with no subscribers
 * does nothing, and an exception thrown by one handler reaches the caller and skips the handlers
 * after it. The events are static, so subscriptions last for the life of the app domain, and
 * adding the same handler twice makes it run twice; managers subscribe once from their Initialize
 * methods, which ApplicationManager.Awake calls.
 */
using System;

namespace Telretor.Application
{
    using Managers;
    public static class EventsManager
    {
        // --------------------------------------------------------------------------------------------- CALLBACKS

        public static event Action Update;

        /// <summary>
        /// CounterManager raises this after adding or removing currency and after reloading it from
        /// storage.
        /// </summary>
        public static event Action CurrencyChange;
        /// <summary>
        /// CounterManager.AddScore raises this after the current and best scores are updated.
        /// </summary>
        public static event Action ScoreAdd;

        /// <summary>
        /// The float is an x coordinate, going by the raiser's parameter name.
        /// </summary>
        public static event Action<float> ControlChanged;

        /// <summary>
        /// The arguments are stars, then progress percent; ApplicationManager raises this 1.5
        /// seconds after PlayerFinishedLevel, passing the same values.
        /// </summary>
        public static event Action<int, int> LevelComplete;

        public static event Action CoinCollected;

        public static event Action DropCollected;
        public static event Action MarkerTouchedObstacle;
        public static event Action MarkerFellIntoHole;
        /// <summary>
        /// Raised only through OnPlayerLose; handlers receive the reason exactly as passed.
        /// </summary>
        public static event Action<Marker.LoseReason> PlayerLose;
        public static event Action<ItemsManager.DBItem> ItemSelected;
        public static event Action PointCollected;

        /// <summary>
        /// Raised only through OnRandomItem, which adds a condition the other raisers lack.
        /// </summary>
        public static event Action RandomItem;

        public static event Action GiftReady;
        public static event Action GiftCollect;

        // Based Actions
        public static event Action Reset;
        /// <summary>
        /// Lose is a different event from PlayerLose: ApplicationManager listens to Lose to decide
        /// between revive and game over, and CounterManager listens to it to save.
        /// </summary>
        public static event Action Lose;
        public static event Action Pause;
        public static event Action Resume;
        public static event Action Loading;
        public static event Action Menu;
        /// <summary>
        /// AdManager also raises Game, Menu, Finish and GameOver from inside Ad callbacks, so their
        /// handlers may run later than the state change itself.
        /// </summary>
        public static event Action Game;
        public static event Action Finish;
        public static event Action Settings;
        public static event Action Revive;
        public static event Action Store;
        public static event Action Levels;
        public static event Action Tutorial;
        public static event Action GameOver;
        public static event Action NewMarker;
        public static event Action Complete;

        public static event Action Gift;

        public static event Action<int> Reward;

        /// <summary>
        /// The int is the number of perfect-mode dash lines collected, going by the raiser's
        /// parameter name.
        /// </summary>
        public static event Action<int> PlayerTouchedDashLine;
        public static event Action PlayerLeftDashLine;

        public static event Action<string> SpineEvent;


        /// <summary>
        /// ApplicationManager turns this into LevelComplete, followed by a COMPLETE or GAMEOVER
        /// state change after a delay.
        /// </summary>
        public static event Action<int, int> PlayerFinishedLevel;
        /// <summary>
        /// ColorsManager starts its colour loop on this and stops it on PlayerBrokePerfectMode; its
        /// inPerfectMode flag makes it ignore repeats of either event.
        /// </summary>
        public static event Action PlayerStartedPerfectMode;
        public static event Action PlayerBrokePerfectMode;
        public static event Action LevelShare;
        public static event Action ReviveSuccess;

        /// <summary>
        /// Carries the Line that is to pulse.
        /// </summary>
        public static event Action<Line> PerfectModeNodePulsation;

        public static event Action NoInkBlink;

        public static void OnNoInkBlink()
        {
            NoInkBlink?.Invoke();
        }

        public static void OnPerfectModeNodePulsation(Line line)
        {
            PerfectModeNodePulsation?.Invoke(line);
        }

        public static void OnReviveSuccess()
        {
            ReviveSuccess?.Invoke();
        }

        public static void OnLevelShare()
        {
            LevelShare?.Invoke();
        }

        public static void OnPlayerStartedPerfectMode()
        {
            PlayerStartedPerfectMode?.Invoke();
        }

        public static void OnPlayerBrokePerfectMode()
        {
            PlayerBrokePerfectMode?.Invoke();
        }

        /// <summary>
        /// The arguments follow the same order as LevelComplete: stars, then progress percent.
        /// </summary>
        public static void OnPlayerFinishedLevel(int stars, int progressPercents)
        {
            PlayerFinishedLevel?.Invoke(stars, progressPercents);
        }

        public static event Action ReviveDefaultTimer;
        public static event Action ReviveFinalTimer;
        public static event Action ReviveBubbles;
        public static event Action ItemBuy;
        public static void OnSpineEvent(string name)
        {
            SpineEvent?.Invoke(name);
        }

        public static void OnPlayerTouchedDashLine(int perfectModeDashLinesCollected)
        {
            PlayerTouchedDashLine?.Invoke(perfectModeDashLinesCollected);
        }

        public static void OnPlayerLeftDashLine()
        {
            PlayerLeftDashLine?.Invoke();
        }

        public static void OnGiftCollect()
        {
            GiftCollect?.Invoke();
        }

        public static void OnGiftReady()
        {
            GiftReady?.Invoke();
        }

        public static void OnRandomItem()
        {
            // Unlike the other raisers, this one also requires ItemsManager.Random: with no
            // subscribers, or with Random false, nothing is raised.
            if (RandomItem != null && Telretor.Application.Managers.ItemsManager.Random) RandomItem.Invoke();
        }

        public static void OnPointCollected()
        {
            PointCollected?.Invoke();
        }
        
        public static void OnPlayerLose(Marker.LoseReason loseReason)
        {
            PlayerLose?.Invoke(loseReason);
        }

        public static void OnMarkerTouchedObstacle()
        {
            MarkerTouchedObstacle?.Invoke();
        }

        public static void OnMarkerFellIntoHole()
        {
            MarkerFellIntoHole?.Invoke();
        }

        public static void OnItemSelected(ItemsManager.DBItem item)
        {
            ItemSelected?.Invoke(item);
        }

        public static void OnDropCollected()
        {
            DropCollected?.Invoke();
        }

        public static void OnCoinCollected()
        {
            CoinCollected?.Invoke();
        }

        public static event Action GiftZipAnimation;
        public static event Action GiftCoinAnimation;

        public static void OnGiftZipAnimation()
        {
            GiftZipAnimation?.Invoke();
        }
        public static void OnGiftCoinAnimation()
        {
            GiftCoinAnimation?.Invoke();
        }

        public static event Action<int> SpineScreen;
        public static void OnSpineScreen(int index)
        {
            SpineScreen?.Invoke(index);
        }

        public static void OnReward(int reward)
        {
            Reward?.Invoke(reward);
        }

        public static void OnGift()
        {
            Gift?.Invoke();
        }

        public static void OnComplete()
        {
            Complete?.Invoke();
        }

        public static void OnNewMarker()
        {
            NewMarker?.Invoke();
        }

        public static void OnTutorial()
        {
            Tutorial?.Invoke();
        }

        /// <summary>
        /// The arguments are the new state first and the state being left second; AdManager and
        /// ApplicationManager both subscribe.
        /// </summary>
        public static event Action<StatesManager.State, StatesManager.State> StateChanged;

        public static void OnStateChanged(StatesManager.State state, StatesManager.State previousState)
        {
            StateChanged?.Invoke(state, previousState);
        }

        public static void OnGameOver()
        {
            GameOver?.Invoke();
        }

        public static void OnLevels()
        {
            Levels?.Invoke();
        }

        public static void OnCurrencyChange()
        {
            CurrencyChange?.Invoke();
        }

        public static void OnScoreAdd()
        {
            ScoreAdd?.Invoke();
        }

        public static void OnControlChanged(float xCoordinate)
        {
            ControlChanged?.Invoke(xCoordinate);
        }

        public static void OnLevelComplete(int stars, int progressPercents)
        {
            LevelComplete?.Invoke(stars, progressPercents);
        }

        /// <summary>
        /// ApplicationManager.Update calls this every frame, so Update handlers run once per frame.
        /// </summary>
        public static void OnUpdate()
        {
            Update?.Invoke();
        }

        /// <summary>
        /// ApplicationManager raises this when MENU is entered from NONE, LOADING, PAUSE, FINISH or
        /// GAMEOVER; CounterManager reloads the score and currency on it.
        /// </summary>
        public static void OnReset()
        {
            Reset?.Invoke();
        }

        public static void OnLose()
        {
            Lose?.Invoke();
        }

        public static void OnPause()
        {
            Pause?.Invoke();
        }

        public static void OnResume()
        {
            Resume?.Invoke();
        }

        public static void OnLoading()
        {
            Loading?.Invoke();
        }

        public static void OnMenu()
        {
            Menu?.Invoke();
        }

        public static void OnGame()
        {
            Game?.Invoke();
        }

        public static void OnFinish()
        {
            Finish?.Invoke();
        }

        public static void OnSettings()
        {
            Settings?.Invoke();
        }

        public static void OnRevive()
        {
            Revive?.Invoke();
        }

        public static void OnStore()
        {
            Store?.Invoke();
        }

        // --------------------------------------------------------------------------------------------- CALLBACKS

        public static event Action GameShow;
        /// <summary>
        /// ApplicationManager raises this on entering SETTINGS, STORE, LEVELS or GIFT; GameShow
        /// covers every other state it handles except LOADING.
        /// </summary>
        public static event Action GameHide;

        public static event Action PopupStartShowing;
        public static event Action PopupFinishShowing;

        public static event Action PopupStartHiding;
        public static event Action PopupFinishHiding;

        /// <summary>
        /// The Action is a continuation from the raiser; ToogleGame never passes null, and
        /// AdManager's handler ignores it, so whether it runs is up to other subscribers.
        /// </summary>
        public static event Action<Action> ShowLoading;
        public static event Action<Action> HideLoading;

        public static event Action StoreItemSelected;

        public static event Action PictureCompleteAnimation;
        public static event Action LevelNotAvailable;
        public static event Action LevelItemSpawn;

        public static void OnReviveDefaultTimer()
        {
            ReviveDefaultTimer?.Invoke();
        }
        public static void OnReviveFinalTimer()
        {
            ReviveFinalTimer?.Invoke();
        }
        public static void OnReviveBubbles()
        {
            ReviveBubbles?.Invoke();
        }
        public static void OnLevelItemSpawn()
        {
            LevelItemSpawn?.Invoke();
        }
        public static void OnLevelNotAvailable()
        {
            LevelNotAvailable?.Invoke();
        }
        public static void OnPictureCompleteAnimation()
        {
            PictureCompleteAnimation?.Invoke();
        }

        public static void OnStoreItemSelected()
        {
            StoreItemSelected?.Invoke();
        }
        public static event Action StoreSelect;
        /// <summary>
        /// Raises StoreSelect, which is a separate event from the StoreItemSelected raised by
        /// OnStoreItemSelected.
        /// </summary>
        public static void OnStoreSelected()
        {
            StoreSelect?.Invoke();
        }
        public static void OnItemBuy()
        {
            ItemBuy?.Invoke();
        }

        public static void OnGameShow()
        {
            GameShow?.Invoke();
        }

        public static void OnGameHide()
        {
            GameHide?.Invoke();
        }

        public static void OnPopupStartShowing()
        {
            PopupStartShowing?.Invoke();
        }

        public static void OnPopupFinishShowing()
        {
            PopupFinishShowing?.Invoke();
        }

        public static void OnPopupStartHiding()
        {
            PopupStartHiding?.Invoke();
        }

        public static void OnPopupFinishHiding()
        {
            PopupFinishHiding?.Invoke();
        }

        /// <summary>
        /// ApplicationManager.ToogleGame forwards to this when its state argument is true.
        /// </summary>
        public static void OnShowLoading(Action action)
        {
            ShowLoading?.Invoke(action);
        }

        /// <summary>
        /// ApplicationManager.ToogleGame forwards to this when its state argument is false.
        /// </summary>
        public static void OnHideLoading(Action action)
        {
            HideLoading?.Invoke(action);
        }
    }
}
