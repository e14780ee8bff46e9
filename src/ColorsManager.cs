/*
 * Caches each item's ink colour and drives the marker's colour during perfect mode. Initialize
 * must run after ItemsManager has filled allItems, because it parses one colour per item into a
 * dictionary and then subscribes to the perfect-mode start and break events. Starting perfect mode
 * begins a one-second loop that reschedules itself, tweening the marker's fill, cap and draw
 * element to a new random colour and repainting every pooled drop. Breaking it kills that loop by
 * its "timer" id and puts a marker ink colour back on the marker, its trail and the drops.
 */
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public static class ColorsManager
{
    /// <summary>
    /// Ink colours keyed by item index, rebuilt on each Initialize call.
    /// </summary>
    public static Values values;  

    private static Color currentColor;

    /// <summary>
    /// Guards both perfect-mode handlers, so a repeated start event does not launch a second colour
    /// loop and a repeated break event does not restore twice.
    /// </summary>
    private static bool inPerfectMode;

    public static void Initialize()
    {
        values = new Values();

        // Pre-sized to the item count; Dictionary.Add throws if two items share the same index.
        values.inkByBallID = new Dictionary<int, Color>(ItemsManager.allItems.Count);

        for(int i = 0;i<ItemsManager.allItems.Count;i++)
        {
            Color c;
            // The parse result is ignored, so an item whose inkhex does not parse still gets
            // whatever colour the out parameter was left with.
            ColorUtility.TryParseHtmlString(ItemsManager.allItems[i].inkhex, out c);

            values.inkByBallID.Add(ItemsManager.allItems[i].index, c);
        }

        Telretor.Application.EventsManager.PlayerStartedPerfectMode += OnPlayerStartedPerfectMode;
        Telretor.Application.EventsManager.PlayerBrokePerfectMode += OnPlayerBrokePerfectMode;
    }

    #region FromDropsCollision
    private static void OnPlayerStartedPerfectMode()
    {
        if (inPerfectMode) return;
        SmoothLerpToColor(); //color lerp timer
        inPerfectMode = true;
    }

    public static void DropPaint()
    {   
        foreach (var drop in PoolsManager.GetPoolElements<Drop>())
        {
            // Uses the index branch of GetInkColor, so the hex string is parsed again for every
            // drop.
            drop.inkNode.GetComponent<Vertex>().SetColor(GetInkColor(ItemsManager.RandomMarker));
        }
    }
    #endregion

    #region LerpColor
    private static void SmoothLerpToColor()
    {
        float duration = 1f;

        // One random colour goes to the marker tweens and is set instantly on the drops, so the
        // drops reach it up to one tween length before the marker does.
        currentColor = Random.ColorHSV();

        Telretor.Node fill = MarkerManager.Instance.marker.fillRenderer;
        Telretor.Node cap = MarkerManager.Instance.marker.capRenderer;
        Telretor.Node element = MarkerManager.Instance.marker.drawElementRenderer;

        fill.Sequence(Telretor.Tweener_Color.Color(fill, duration, currentColor), Telretor.Tweener_Misc.Name(fill, "fillRenderer"));
        cap.Sequence(Telretor.Tweener_Color.Color(cap, duration, currentColor), Telretor.Tweener_Misc.Name(cap, "markerCap"));
        element.Sequence(Telretor.Tweener_Color.Color(element, duration, currentColor), Telretor.Tweener_Misc.Name(element, "drawElement"));

        foreach (var d in PoolsManager.GetPoolElements<Drop>())
        {
            d.inkNode.GetComponent<Vertex>().SetColor(currentColor);
        }

        // Calls itself again after the tween length, giving a new colour every second until
        // OnPlayerBrokePerfectMode kills the "timer" id.
        DOTween.Sequence().AppendInterval(duration).AppendCallback(() => { SmoothLerpToColor(); }).SetId("timer");
    }

    private static void OnPlayerBrokePerfectMode()
    {
        if (!inPerfectMode) return;
        inPerfectMode = false;

        float duration = 1f;

        DOTween.Kill("timer");
        currentColor = GetInkColor(ItemsManager.RandomMarker);

        Telretor.Node fill = MarkerManager.Instance.marker.fillRenderer;
        Telretor.Node cap = MarkerManager.Instance.marker.capRenderer;
        Telretor.Node element = MarkerManager.Instance.marker.drawElementRenderer;

        // Stops the perfect-mode colour tweens by the names they were given before queuing the
        // restore tweens under the same names.
        fill.StopTween("fillRenderer");
        cap.StopTween("markerCap");
        element.StopTween("drawElement");

        TrailRenderer trail = MarkerManager.Instance.trail;

        trail.endColor = currentColor;
        trail.startColor = currentColor;

        fill.Sequence(Telretor.Tweener_Color.Color(fill, duration, currentColor), Telretor.Tweener_Misc.Name(fill, "fillRenderer"));
        cap.Sequence(Telretor.Tweener_Color.Color(cap, duration, currentColor), Telretor.Tweener_Misc.Name(cap, "markerCap"));
        element.Sequence(Telretor.Tweener_Color.Color(element, duration, currentColor), Telretor.Tweener_Misc.Name(element, "drawElement"));

        foreach (var d in PoolsManager.GetPoolElements<Drop>())
        {            
            d.inkNode.GetComponent<Vertex>().SetColor(currentColor);
        }
    }
    #endregion

    public static Color GetInkColor(int index = -1)
    {
        if(index == -1)
        {
            // The default of -1 reads the cached colour of the current item; the lookup throws if
            // that index was not in allItems when Initialize ran.
            return values.inkByBallID[ItemsManager.current.index];
        } else
        {
            Color c;
            // Any other index selects from unlockItems by position and is parsed on every call
            // rather than read from the cache.
            ColorUtility.TryParseHtmlString(ItemsManager.unlockItems[index].inkhex, out c);
            return c;
        }
        
    }

    public struct Values
    {
        public Dictionary<int, Color> inkByBallID;
    }
}
