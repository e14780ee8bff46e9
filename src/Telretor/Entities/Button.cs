using System;
using Telretor.Audio;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telretor.Entities
{
    /// <summary>
    /// A UI button; every click is raised on the static Clicked event.
    /// </summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public static event Action<Button> Clicked;

        public bool disableStaticHandlers;
        public bool useCustomSounds;
        public Reference pointerClickSound;

        public void OnPointerClick(PointerEventData eventData)
        {
            Clicked?.Invoke(this);
        }
    }
}
