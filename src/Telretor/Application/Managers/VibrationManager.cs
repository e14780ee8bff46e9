/*
 * Triggers device vibration on revive-timer ticks and when the player touches dash lines,
 * subscribing its handlers in Initialize.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class VibrationManager
    {
        // Methods
        public static void Initialize()
        {
            Subscribe();
        }
        private static void Subscribe()
        {
            EventsManager.PlayerTouchedDashLine += OnPlayerTouchedDashLine;
            EventsManager.ReviveDefaultTimer += OnReviveDefaultTimer;
            EventsManager.ReviveFinalTimer += OnReviveFinalTimer;
        }
        private static void Unsubscribe()
        {
        }

        // Events handlers
        private static void OnReviveDefaultTimer()
        {
            Vibration.Vibrate();
        }
        private static void OnReviveFinalTimer()
        {
            Vibration.Vibrate();
        }
        private static void OnPlayerTouchedDashLine(int perfectModeDashLinesCollected)
        {
            // A count of 2 gives a light pulse and 3 a medium one; every other count, such as 1 or
            // 4 and above, gives the default vibration.
            switch (perfectModeDashLinesCollected)
            {
                default:
                    Vibration.Vibrate();
                    break;
                case 2:
                    Vibration.Vibrate(Vibration.Style.Light);
                    break;
                case 3:
                    Vibration.Vibrate(Vibration.Style.Medium);
                    break;
            }
        }
    }
}
