/*
 * Holds the application and sound settings passed to Initialize for global reads; MusicManager
 * takes its fade curves and fade durations from sound here.
 */
using UnityEngine;
using Telretor.Application.Managers;
using Telretor.Application.Managers.Abstracts;
using Telretor;

namespace Telretor.Application.Managers
{
    public static class SettingsManager
    {
        public static ApplicationSettings application;
        public static SoundSettings sound;

        // Methods
        public static void Initialize(ApplicationSettings application, SoundSettings sound)
        {
            SettingsManager.application = application;
            SettingsManager.sound = sound;
        }
    }
}
