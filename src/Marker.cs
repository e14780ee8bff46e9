using UnityEngine;

/// <summary>
/// The player's marker and the renderers that take its ink colour.
/// </summary>
public class Marker : MonoBehaviour
{
    public enum LoseReason
    {
        FALL,
        OBSTACLE,
        NO_INK
    }

    public Telretor.Node fillRenderer;
    public Telretor.Node capRenderer;
    public Telretor.Node drawElementRenderer;
}
