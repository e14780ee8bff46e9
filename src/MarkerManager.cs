using UnityEngine;

public class MarkerManager : MonoBehaviour
{
    private static MarkerManager instance;

    /// <summary>
    /// Made from the MarkerManager prefab on first use.
    /// </summary>
    public static MarkerManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<MarkerManager>("MarkerManager"));
            }
            return instance;
        }
    }

    public Marker marker;
    public TrailRenderer trail;
}
