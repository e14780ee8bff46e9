using UnityEngine;

namespace Telretor.Application.Managers
{
    public class ApplicationSettings : ScriptableObject
    {
        public float markerSpeed;

        /// <summary>
        /// Distance along z between generated points.
        /// </summary>
        public float pointsFrequency;
    }
}
