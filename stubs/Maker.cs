// Stand-ins for the maker's device and service plug-ins: vibration (Telretor.Entities.Vibration),
// the cross-promotion apps service (TelretorAppsManager) and subscription purchases
// (Telretor.Managers.SubscriptionsManager). No device or service is here: each prints what it
// was asked.
using UnityEngine;

namespace Telretor.Entities
{
    public static class Vibration
    {
        public enum Style
        {
            Light,
            Medium
        }

        public static void Vibrate()
        {
            Debug.Log("Vibration.Vibrate");
        }

        public static void Vibrate(Style style)
        {
            Debug.Log("Vibration.Vibrate " + style);
        }
    }
}

namespace Telretor.Managers
{
    public static class SubscriptionsManager
    {
        public static void SubscribeHandlers()
        {
            Debug.Log("SubscriptionsManager.SubscribeHandlers");
        }
    }
}

public static class TelretorAppsManager
{
    public static void Initialize()
    {
        Debug.Log("TelretorAppsManager.Initialize");
    }
}
