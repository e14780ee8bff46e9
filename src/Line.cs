using UnityEngine;

/// <summary>
/// One dash of the path line.
/// </summary>
public class Line : Telretor.Node
{
    public bool isUsedByMarker;
    public LineRenderer lineRenderer;
    public float lastPointPositionZ;
}
