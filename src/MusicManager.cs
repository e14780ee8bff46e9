/*
 * Crossfades between four looping background themes in response to game events. Initialize creates
 * one pooled audio node per theme and starts them all playing at volume 0. After that only their
 * volumes change, so a silent theme keeps its playback position. ChangeTheme runs three parallel
 * sequences: a fade-out of the current node, a fade-in of the next node, and a timer whose
 * callback promotes next to current. currentThemeInfo, nextThemeInfo and isThemeChanging are the
 * shared state that these steps and OnMusicSetActive keep in step. Initialize must run first,
 * after PoolsManager is ready.
 */
using System;
using Telretor;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Telretor.Application;
using Telretor.Application.Managers;
using Telretor.Application.Managers.Abstracts;
using UnityEngine;
using Telretor.Audio;
using Telretor.Entities;

public static class MusicManager
{
    public enum MusicType { MENU, GAME, REVIVE, FINISH }
    /// <summary>
    /// Pairs a theme's settings entry with the pooled node that plays it; Initialize creates one
    /// per MusicType, and they are reused for the whole session.
    /// </summary>
    private class ThemeInfo
    {
        public MusicType type;
        public Reference reference;
        public Node node;
    }


    public static SoundSettings soundSettings;
    private static ThemeInfo currentThemeInfo;
    /// <summary>
    /// Set only while a change is in progress; it holds the theme that is fading in.
    /// </summary>
    private static ThemeInfo nextThemeInfo;
    /// <summary>
    /// True from the start of a fade until the timer callback or a mute clears it; ChangeTheme
    /// reads it to decide whether running tweens must be killed first.
    /// </summary>
    private static bool isThemeChanging = false;

    private static List<ThemeInfo> themes;

    /// <summary>
    /// Muting drops volumes and ends any fade; sources keep playing, so turning music back on
    /// resumes the current theme at its configured volume.
    /// </summary>
    public static void OnMusicSetActive(bool isActive)
    {
        if (isActive)
        {
            currentThemeInfo.node.source.volume = currentThemeInfo.reference.volume;
        }
        else
        {
            if (nextThemeInfo != null)
                nextThemeInfo.node.source.volume = 0f;

            currentThemeInfo.node.source.volume = 0f;

            // A running fade is stopped and its swap done at once, so no tween raises a volume
            // after muting.
            if (isThemeChanging)
            {
                DOTween.Kill("fade-in");
                DOTween.Kill("fade-out");
                DOTween.Kill("music.timer");

                isThemeChanging = false;
                currentThemeInfo = nextThemeInfo;
                nextThemeInfo = null;
            }
        }
    }
    public static void Initialize(SoundSettings soundSettings)
    {
        MusicManager.soundSettings = soundSettings;

        // Each MusicType is added exactly once, so every Single lookup here and in ChangeTheme
        // finds one match.
        themes = new List<ThemeInfo>();
        themes.Add(new ThemeInfo
        {
            type = MusicType.GAME,
            reference = soundSettings.gameTheme,
            node = PoolsManager.CreateElement<Node>()
        });
        themes.Add(new ThemeInfo
        {
            type = MusicType.MENU,
            reference = soundSettings.menuTheme,
            node = PoolsManager.CreateElement<Node>()
        });
        themes.Add(new ThemeInfo
        {
            type = MusicType.REVIVE,
            reference = soundSettings.reviveTheme,
            node = PoolsManager.CreateElement<Node>()
        });
        themes.Add(new ThemeInfo
        {
            type = MusicType.FINISH,
            reference = soundSettings.finishTheme,
            node = PoolsManager.CreateElement<Node>()
        });

        foreach (var theme in themes)
        {
            theme.node.source.playOnAwake = false;
            theme.node.source.loop = true;
            theme.node.source.clip = theme.reference.clip;
            theme.node.source.volume = 0f;
            // All four themes loop from here on, and switching between them only changes volumes.
            theme.node.source.Play();
        }

        EventsManager.Menu            += OnMenu;
        EventsManager.Store           += OnStore;
        EventsManager.Game            += OnGame;
        EventsManager.Revive          += OnRevive;
        EventsManager.Finish          += OnFinish;
        EventsManager.GameOver        += OnGameOver;
        
        // Menu starts as current; with music OFF it stays at volume 0 until
        // OnMusicSetActive(true).
        currentThemeInfo = themes.Single(theme => theme.type == MusicType.MENU);
        nextThemeInfo = null;

        switch (Music.state)
        {
            case Music.State.ON:
                currentThemeInfo.node.source.volume = currentThemeInfo.reference.volume;
                break;
            case Music.State.OFF:
                break;
        }

    }

    // Events handlers
    private static void OnGameOver()
    {
        ChangeTheme(MusicType.FINISH);
    }
    private static void OnMenu()
    {
        ChangeTheme(MusicType.MENU);
    }
    private static void OnStore()
    {
        ChangeTheme(MusicType.MENU);
    }
    private static void OnGame()
    {
        ChangeTheme(MusicType.GAME);
    }
    private static void OnRevive()
    {
        ChangeTheme(MusicType.REVIVE);
    }
    private static void OnFinish()
    {
        ChangeTheme(MusicType.MENU);
    }
    // Methods
    private static void ChangeTheme(MusicType type)
    {
        // With music off nothing fades; the theme only becomes current, silent until music is on.
        if (Music.state == Music.State.OFF)
        {
            currentThemeInfo = themes.Single(theme => theme.type == type);
            return;
        }

        // A request for the theme that is already current and settled, or already fading in, is
        // ignored, so a repeated event does not restart the fade.
        if (currentThemeInfo.type == type && nextThemeInfo == null)
        {
            return;
        }

        if (nextThemeInfo != null && nextThemeInfo.type == type)
        {
            return;
        }

        float currentThemeStartVolume = 0f;

        // This handles an interrupted fade. The half-faded outgoing theme is cut to silence, and
        // the incoming theme becomes current and fades out from the volume it had reached.
        // Example: during MENU to GAME, a REVIVE request arrives with GAME at 0.3; GAME becomes
        // current and fades from 0.3 to 0, while REVIVE fades in from 0.
        if (isThemeChanging)
        {
            DOTween.Kill("fade-in");
            DOTween.Kill("fade-out");
            DOTween.Kill("music.timer");

            currentThemeInfo.node.source.volume = 0f;
            currentThemeStartVolume = nextThemeInfo.node.source.volume;

            currentThemeInfo = themes.Single(theme => theme.type == nextThemeInfo.type);
        }
        else
        {
            currentThemeStartVolume = currentThemeInfo.reference.volume;
        }

        isThemeChanging = true;
        nextThemeInfo = themes.Single(theme => theme.type == type);

        // Fade-out and fade-in run in parallel; the curves shape the 0..1 progress, and the
        // fade-out lerp uses the curve so a curve ending at 1 reaches zero volume.
        DOTween.Sequence().Append(
        DOTween.To(value =>
        {
            // Both lambdas read the static fields on every update, so they act on whatever is
            // current and next at that moment.
            float valueByCurve = SettingsManager.sound.fadeOutCurve.Evaluate(value);

            // Example: with a start volume of 0.8 and a curve value of 0.5, the outgoing volume is
            // 0.4.
            currentThemeInfo.node.source.volume = Mathf.Lerp(currentThemeStartVolume, 0f, valueByCurve);
        },
        0f,
        1f,
        SettingsManager.sound.fadeOutTime)
        .SetId("fade-out"));

        DOTween.Sequence().Append(
        DOTween.To(value =>
        {
            float valueByCurve = SettingsManager.sound.fadeInCurve.Evaluate(value);

            nextThemeInfo.node.source.volume = Mathf.Lerp(0f, nextThemeInfo.reference.volume, valueByCurve);
        },
        0f,
        1f,
        SettingsManager.sound.fadeInTime)
        .SetId("fade-in"));

        // The swap waits for the longer of the two fades. The music.timer id lets a later change
        // or a mute kill it together with the fades.
        DOTween.Sequence()
        .AppendInterval(Mathf.Max(soundSettings.fadeInTime, soundSettings.fadeOutTime))
        .AppendCallback(() =>
        {
            isThemeChanging = false;
            currentThemeInfo = nextThemeInfo;
            nextThemeInfo = null;
        }).SetId("music.timer");
    }
}
