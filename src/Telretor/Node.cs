using System;
using DG.Tweening;
using Telretor.Application.Managers.Abstracts;
using Telretor.Audio;
using UnityEngine;

namespace Telretor
{
    /// <summary>
    /// Base of every pooled scene object: plays audio references on its source and runs named
    /// tween sequences on itself.
    /// </summary>
    public class Node : MonoBehaviour, IPoolable
    {
        public AudioSource source;
        public States states;

        public Node Play(Reference reference, double pitch, double volume)
        {
            source.clip = reference.clip;
            source.pitch = (float)pitch;
            source.volume = (float)volume;
            source.Play();

            return this;
        }

        public void Destroy(bool withGameObject)
        {
            UnityEngine.Object.Destroy(withGameObject ? gameObject : (UnityEngine.Object)this);
        }

        /// <summary>
        /// Runs the parts, e.g. Tweener_Color.Color and Tweener_Misc.Name, as one sequence.
        /// </summary>
        public Sequence Sequence(params Action<Sequence>[] parts)
        {
            Sequence sequence = DOTween.Sequence();
            foreach (Action<Sequence> part in parts)
            {
                part(sequence);
            }
            return sequence;
        }

        public void StopTween(string name)
        {
            DOTween.Kill(name);
        }

        public struct States
        {
            /// <summary>
            /// Set on elements whose child nodes were created for them, so a reset destroys those.
            /// </summary>
            public bool create;
        }
    }
}
