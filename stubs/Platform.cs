// Stand-in for the maker's platform services plug-in (Telretor.Platform): ads, network status,
// leaderboards, screenshots, sharing, purchases and the store settings. No ad network, game
// service or store is here: each call prints one line of what it was asked, and callbacks that a
// real SDK gives later come on a later frame.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Telretor.Platform
{
    public static class Ad
    {
        public enum Type
        {
            BANNER,
            Interstitial,
            Rewarded
        }

        public enum EventType
        {
            Closed,
            Error,
            Skipped
        }

        // What Show reports: no ad network is here, so an error unless a test sets another event.
        public static EventType result = EventType.Error;

        public static void Hide(Type type)
        {
            Debug.Log("Ad.Hide " + type);
        }

        public static void Fetch(Type type)
        {
            Debug.Log("Ad.Fetch " + type);
        }

        public static void Show(Type type, Action<EventType> callback, Action<bool, Action> toggle = null)
        {
            Debug.Log("Ad.Show " + type);
            EventType reported = result;
            PlayerLoop.Later(() => callback(reported));
        }

        // With no ad to show, the screen's flow is handed on at once.
        public static void OnMenu(Action<bool> complete, Action<bool, Action> toggle)
        {
            Debug.Log("Ad.OnMenu");
            complete(false);
        }

        public static void OnGame(Action<bool> complete, Action<bool, Action> toggle)
        {
            Debug.Log("Ad.OnGame");
            complete(false);
        }

        public static void OnFinish(Action<bool> complete, Action<bool, Action> toggle)
        {
            Debug.Log("Ad.OnFinish");
            complete(false);
        }
    }

    public static class Internet
    {
        public enum Type
        {
            NONE,
            MOBILE,
            WIFI
        }

        // Set by a test to stand for a network state; null reads the machine's interfaces.
        public static Type? status;

        public static Type Status()
        {
            Type current = status ?? (NetworkInterface.GetAllNetworkInterfaces().Any(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback) ? Type.WIFI : Type.NONE);
            Debug.Log("Internet.Status " + current);
            return current;
        }
    }

    public static class Services
    {
        // Nobody is signed in to the leaderboards here.
        public static bool State()
        {
            Debug.Log("Services.State False");
            return false;
        }

        public static void ShowLeaderboards(Action<bool> callback = null)
        {
            Debug.Log("Services.ShowLeaderboards");
            if (callback != null)
            {
                PlayerLoop.Later(() => callback(false));
            }
        }

        public static void UpdateLeaderboard(int board, int value, Action<bool> callback)
        {
            Debug.Log("Services.UpdateLeaderboard " + board + " " + value);
            if (callback != null)
            {
                PlayerLoop.Later(() => callback(false));
            }
        }
    }

    public static class Media
    {
        public static void SaveScreenshot()
        {
            Debug.Log("Media.SaveScreenshot");
        }
    }

    public static class Share
    {
        public enum State
        {
            Shared,
            Cancel
        }

        // The text goes to the log, which stands for the share sheet.
        public static void Picture(string text, Action<State, string> callback)
        {
            Debug.Log("Share.Picture " + text);
            PlayerLoop.Later(() => callback(State.Shared, null));
        }
    }

    public static class Purchases
    {
        public enum State
        {
            Success,
            Failed
        }

        // What the store answers: unpaid, unless a test's own call sets another state.
        public static State result = State.Failed;

        public static void Purchase(string index, Action<State> callback)
        {
            Debug.Log("Purchases.Purchase " + index);
            State reported = result;
            PlayerLoop.Later(() => callback(reported));
        }

        public static void Restore(Action<State> callback)
        {
            Debug.Log("Purchases.Restore");
            State reported = result;
            PlayerLoop.Later(() => callback(reported));
        }
    }

    public class Settings
    {
        private static readonly Settings instance = new Settings();

        public static Settings GetInstance()
        {
            return instance;
        }

        // No store page is known here.
        public string GetStoreLink()
        {
            return "";
        }
    }
}
