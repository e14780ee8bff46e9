using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    /// <summary>
    /// Sequence parts for Node.Sequence.
    /// </summary>
    public static class Tweener_Color
    {
        /// <summary>
        /// Tweens the colour of the node's Renderer from its colour at the start to the given one.
        /// </summary>
        public static Action<Sequence> Color(Node node, float duration, UnityEngine.Color color)
        {
            return sequence =>
            {
                Material material = node.GetComponent<Renderer>().material;
                UnityEngine.Color from = material.color;

                sequence.Append(DOTween.To(value => material.color = UnityEngine.Color.Lerp(from, color, value), 0f, 1f, duration));
            };
        }
    }

    public static class Tweener_Misc
    {
        /// <summary>
        /// Names the sequence, so Node.StopTween can stop it.
        /// </summary>
        public static Action<Sequence> Name(Node node, string name)
        {
            return sequence => sequence.SetId(name);
        }
    }
}
