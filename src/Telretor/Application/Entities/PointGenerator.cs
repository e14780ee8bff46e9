using UnityEngine;

namespace Telretor.Application.Entities
{
    public static class PointGenerator
    {
        /// <summary>
        /// The first point of the level path; level progress is measured from it.
        /// </summary>
        public static Vector3 firstPoint;

        /// <summary>
        /// Level building is not part of the managers layer.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
