using System;

namespace Telretor.Application.Managers
{
    /// <summary>
    /// The loading screen: runs the continuation that ShowLoading and HideLoading hand on. This
    /// build has no overlay to show or hide.
    /// </summary>
    public static class LoadingManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            EventsManager.ShowLoading += OnShowLoading;
            EventsManager.HideLoading += OnHideLoading;
        }

        private static void OnShowLoading(Action action)
        {
            action.Invoke();
        }

        private static void OnHideLoading(Action action)
        {
            action.Invoke();
        }
    }
}
