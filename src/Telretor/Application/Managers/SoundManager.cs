/*
 * Plays one-shot sound effects in response to UI and gameplay events. Subscribe attaches each
 * handler to a static event. Each handler picks a Reference from soundSettings, or from the
 * clicked button, and hands it to Play. Play takes an element from the Node pool and plays it with
 * the chosen pitch and volume. Initialize should be called once: a second call would add every
 * handler again and double each sound.
 */
using System;
using DG.Tweening;
using Telretor.Application.Managers.Abstracts;
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Application.Managers;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class SoundManager
    {
        private static SoundSettings soundSettings;

        public static void Initialize(SoundSettings soundSettings)
        {
            SoundManager.soundSettings = soundSettings;

            Subscribe();
        }
        private static void Subscribe()
        {
            global::Toggle.SwitchedOn += OnSwitchedOn;
            global::Toggle.SwitchedOff += OnSwitchedOff;
            Telretor.Entities.Button.Clicked += OnButtonClicked;

            EventsManager.CoinCollected += OnCoinCollected;
            EventsManager.DropCollected += OnDropCollected;
            EventsManager.PointCollected += OnCheckPointCollected;
            EventsManager.PlayerLose += OnPlayerLose;
            EventsManager.StoreItemSelected += OnStoreItemSelected;
            EventsManager.PictureCompleteAnimation += OnPictureCompleteAnimation;
            EventsManager.LevelNotAvailable += OnLevelNotAvailable;
            EventsManager.LevelItemSpawn += OnLevelItemSpawn;
            EventsManager.ReviveDefaultTimer += OnReviveDefaultTimer;
            EventsManager.ReviveFinalTimer += OnReviveFinalTimer;
            EventsManager.ReviveBubbles += OnReviveBubbles;
            EventsManager.GiftCoinAnimation += OnGiftCoinAnimation;
            EventsManager.SpineEvent += OnSpineEvent;
            EventsManager.ItemBuy += OnItemBuy;
            EventsManager.StoreSelect += OnStoreSelected;
            EventsManager.PerfectModeNodePulsation += OnPerfectModeNodePulsation;
            EventsManager.NoInkBlink += OnNoInkBlink;
            EventsManager.PlayerFinishedLevel += OnPlayerFinishedLevel;
        }

        // Events handlers
        private static void OnPlayerFinishedLevel(int stars, int progressPercents)
        {
            // A finish with zero stars plays no completion sound.
            if (stars == 0)
            {
                return;
            }

            Play(soundSettings.levelComplete);
        }
        
        private static void OnNoInkBlink()
        {
            Play(soundSettings.noInkBlink);
        }

        private static void OnPerfectModeNodePulsation(Line line)
        {
            // Volume falls linearly with the z-distance between the marker and the line's last
            // point, reaching 0 at 20 units, and pitch is its complement. Example: a distance of 5
            // gives volume (20 - 5) / 20 = 0.75 and pitch 0.25; any distance of 20 or more gives
            // volume 0 and pitch 1.
            var distanceZ = Mathf.Abs(MarkerManager.Instance.marker.transform.position.z - line.lastPointPositionZ);
            float maxDistance = 20f;
            var normalizedVolume = (maxDistance - Mathf.Clamp(distanceZ, 0, maxDistance)) / maxDistance;

            Play(soundSettings.levelItemSpawn, 1 - normalizedVolume, normalizedVolume);
        }

        private static void OnSpineEvent(string name)
        {
            switch (name)
            {
                // The Zipper and Star animation events play their sound after a 0.15 s delay; any
                // other event name plays nothing.
                case "Zipper":
                    DOTween.Sequence().AppendInterval(0.15f).AppendCallback(() => { Play(soundSettings.giftZip); });
                    break;
                case "Star":
                    DOTween.Sequence().AppendInterval(0.15f).AppendCallback(() => { Play(soundSettings.starAppearing); });
                    break;
            }
        }

        private static void OnGiftCoinAnimation()
        {
            Play(soundSettings.giftCoin);
        }
        private static void OnGiftZip()
        {
            Play(soundSettings.giftZip);
        }

        private static void OnReviveDefaultTimer()
        {
            Play(soundSettings.reviveDefaultTimer);
        }
        private static void OnReviveFinalTimer()
        {
            Play(soundSettings.reviveFinalTimer);
        }
        private static void OnReviveBubbles()
        {
            Play(soundSettings.reviveBubbles);
        }

        private static void OnLevelItemSpawn()
        {
            Play(soundSettings.levelItemSpawn);
        }
        private static void OnLevelNotAvailable()
        {
            Play(soundSettings.notAvailableLevel);
        }
        private static void OnPictureCompleteAnimation()
        {
            Play(soundSettings.pictureComplete);
        }
        private static void OnStoreSelected()
        {
            Play(soundSettings.storeSelect);

            Vibration.Vibrate();
        }
        private static void OnStoreItemSelected()
        {
            Play(soundSettings.storeItemSelect);
        }
        private static void OnItemBuy()
        {
            Play(soundSettings.itemBuy);
        }

        private static void OnPlayerLose(Marker.LoseReason loseReason)
        {
            // Only these three reasons have a sound; any other reason plays nothing.
            switch (loseReason)
            {
                case Marker.LoseReason.FALL:
                    Play(soundSettings.fallDeath);
                    break;
                case Marker.LoseReason.OBSTACLE:
                    Play(soundSettings.obstacleDeath);
                    break;
                case Marker.LoseReason.NO_INK:
                    Play(soundSettings.noInkDeath);
                    break;
            }
        }
        private static void OnCheckPointCollected()
        {
        }
        private static void OnCoinCollected()
        {
            Play(soundSettings.coinCollect);
        }
        private static void OnDropCollected()
        {
            Play(soundSettings.dropCollect);
        }
        private static void OnSwitchedOn()
        {
            Play(soundSettings.switchOn);
        }
        private static void OnSwitchedOff()
        {

        }
        private static void OnButtonClicked(Telretor.Entities.Button button)
        {
            // Buttons with disableStaticHandlers make no sound here; otherwise the button's own
            // pointerClickSound or the default click is used.
            if (button.disableStaticHandlers)
            {
                return;
            }

            if (button.useCustomSounds)
            {
                Play(button.pointerClickSound);
            }
            else
            {
                Play(soundSettings.defaultButtonClick);
            }
        }
        private static void Unsubscribe()
        {
        }

        /// <summary>
        /// Every overload ends here, taking an element from the Node pool for each call, so several
        /// effects can sound at once.
        /// </summary>
        private static Node Play(Reference reference, double pitch, double volume)
        {
            return PoolsManager.CreateElement<Node>().Play(reference, pitch, volume);
        }

        /// <summary>
        /// Pairs an explicit pitch with the reference's own volume.
        /// </summary>
        private static Node Play(Reference reference, double pitch)
        {
            return Play(reference, pitch, reference.volume);
        }

        /// <summary>
        /// Pitch is picked at random between minRandomPitch and maxRandomPitch when randomPitch is
        /// set, and is the fixed pitch otherwise; volume always comes from the reference.
        /// </summary>
        private static Node Play(Reference reference)
        {
            return Play(
                reference,
                reference.randomPitch ? Math.Random(reference.minRandomPitch, reference.maxRandomPitch) : reference.pitch,
                reference.volume);
        }
    }
}
