using Telretor.Audio;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public class SoundSettings : ScriptableObject
    {
        [Header("Themes")]
        public Reference menuTheme;
        public Reference gameTheme;
        public Reference reviveTheme;
        public Reference finishTheme;

        /// <summary>
        /// Seconds and shapes of the cross-fade between themes.
        /// </summary>
        public float fadeInTime;
        public float fadeOutTime;
        public AnimationCurve fadeInCurve;
        public AnimationCurve fadeOutCurve;

        [Header("Effects")]
        public Reference defaultButtonClick;
        public Reference switchOn;
        public Reference coinCollect;
        public Reference dropCollect;
        public Reference fallDeath;
        public Reference obstacleDeath;
        public Reference noInkDeath;
        public Reference noInkBlink;
        public Reference levelComplete;
        public Reference levelItemSpawn;
        public Reference notAvailableLevel;
        public Reference pictureComplete;
        public Reference starAppearing;
        public Reference storeSelect;
        public Reference storeItemSelect;
        public Reference itemBuy;
        public Reference giftZip;
        public Reference giftCoin;
        public Reference reviveDefaultTimer;
        public Reference reviveFinalTimer;
        public Reference reviveBubbles;
    }
}
