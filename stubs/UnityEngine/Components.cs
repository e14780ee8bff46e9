// Stand-in for Unity's audio, rendering and camera components (UnityEngine). Nothing is played or
// drawn: each keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor;
        public Color endColor;
    }

    public enum LineAlignment
    {
        View,
        TransformZ
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> positions = new List<Vector3>();

        public Color startColor;
        public Color endColor;
        public int numCapVertices;
        public LineAlignment alignment;

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                positions.RemoveRange(System.Math.Min(value, positions.Count), System.Math.Max(positions.Count - value, 0));
                while (positions.Count < value)
                {
                    positions.Add(default);
                }
            }
        }

        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < newPositions.Length && i < positions.Count; i++)
            {
                positions[i] = newPositions[i];
            }
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Camera : Behaviour
    {
    }
}
