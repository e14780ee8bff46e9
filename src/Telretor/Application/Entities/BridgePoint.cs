/*
 * Value struct holding a bridge's start and end positions plus its X scale.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Bridge information.
    /// </summary>
    public struct BridgePoint
    {
        public Vector3 bridgeStart;
        public Vector3 bridgeEnd;
        public float bridgeXScale;
    }
}
