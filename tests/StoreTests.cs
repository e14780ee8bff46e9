/*
 * Covers saving and reloading store items, ink colours taken from items, and the colour cycling of
 * perfect mode, all against the shared Game host. The first test writes item and level state,
 * clears the item lists and calls ItemsManager.Initialize to read that state back as a new start
 * would. The colour tests read renderer materials on a pooled drop and on the marker after
 * ColorsManager or perfect-mode events, and advance time with Game.Run wherever the colours change
 * over time.
 */
using System.Linq;
using Telretor.Application;
using Telretor.Application.Managers;
using UnityEngine;
using Xunit;
using State = StatesManager.State;

[Collection("Game")]
public class StoreTests
{
    [Fact]
    public void SavedItemsAndSelectionAreLoadedAtTheNextStart()
    {
        var social = ItemsManager.structure.markers.social[0];
        var video = ItemsManager.structure.markers.video[0];
        var other = ItemsManager.structure.markers.social[1];
        // The cost is read before saving, because the video item is saved LOCKED with the extra
        // flag and is expected to come back one cheaper.
        int cost = video.cost;
        ItemsManager.Save(social, ItemsManager.ItemState.AVAILABLE);
        ItemsManager.Save(video, ItemsManager.ItemState.LOCKED, true);
        EventsManager.OnItemSelected(social);
        // A level with the same index keeps its state apart.
        LevelsManager.Save(LevelsManager.structure.levels.Single(level => level.index == other.index), LevelsManager.LevelState.UNLOCKED);

        // Clearing both lists before Initialize makes the reload rebuild them from the saved data
        // alone.
        ItemsManager.allItems.Clear();
        ItemsManager.unlockItems.Clear();
        ItemsManager.Initialize();

        var markers = ItemsManager.structure.markers;
        Assert.Equal(ItemsManager.ItemState.AVAILABLE, markers.social[0].state);
        Assert.Equal(cost - 1, markers.video[0].cost);
        Assert.Equal(social.index, ItemsManager.current.index);
        Assert.Contains(ItemsManager.unlockItems, item => item.index == social.index);
        // Index 0, the locked video item and the item that shares an index with the saved level
        // are all kept out of unlockItems.
        Assert.DoesNotContain(ItemsManager.unlockItems, item => item.index == 0 || item.index == video.index || item.index == other.index);
    }

    [Fact]
    public void InkColoursFollowTheItemAndTheRandomMarker()
    {
        // Entry 1 is checked against fixed byte values divided by 255, and every item must have an
        // entry.
        Assert.Equal(new Color(0x1E / 255f, 0x88 / 255f, 0xE5 / 255f), ColorsManager.values.inkByBallID[1]);
        Assert.All(ItemsManager.allItems, item => Assert.True(ColorsManager.values.inkByBallID.ContainsKey(item.index)));
        Assert.Equal(ColorsManager.values.inkByBallID[ItemsManager.current.index], ColorsManager.GetInkColor());
        // Without an argument GetInkColor follows the selected item, and with an index it reads
        // from unlockItems at that position.
        Assert.Equal(ColorsManager.values.inkByBallID[ItemsManager.unlockItems[0].index], ColorsManager.GetInkColor(0));

        Renderer ink = PoolsManager.CreateElement<Drop>().inkNode.GetComponent<Renderer>();
        // With RandomMarker at 0, DropPaint colours drops with the first unlocked item's ink; the
        // value is set to -1 at the end so later tests start from that value.
        ItemsManager.RandomMarker = 0;
        ColorsManager.DropPaint();
        Assert.Equal(ColorsManager.GetInkColor(0), ink.material.color);
        ItemsManager.RandomMarker = -1;
    }

    [Fact]
    public void PerfectModeCyclesColoursAndBreakingItRestoresTheInk()
    {
        Marker marker = MarkerManager.Instance.marker;
        Renderer[] parts = new[] { marker.fillRenderer, marker.capRenderer, marker.drawElementRenderer }.Select(n => n.GetComponent<Renderer>()).ToArray();
        Renderer drop = PoolsManager.CreateElement<Drop>().inkNode.GetComponent<Renderer>();
        Color[] before = parts.Select(p => p.material.color).ToArray();
        Color ink = ColorsManager.GetInkColor();

        // Starting perfect mode recolours the drop at once and the marker parts within half a
        // second, and the drop changes again by 1.1 seconds.
        EventsManager.OnPlayerStartedPerfectMode();
        Color first = drop.material.color;
        Assert.NotEqual(ink, first);
        Game.Run(0.5f);
        Assert.All(parts.Zip(before), part => Assert.NotEqual(part.Second, part.First.material.color));
        Game.Run(0.6f);
        Assert.NotEqual(first, drop.material.color);

        // A second theme change during a music fade leaves the colour loop running.
        Game.To(State.REVIVE, State.STORE);
        Game.Run(1.1f);
        Color cycled = parts[0].material.color;
        Game.Run(1.1f);
        Assert.NotEqual(cycled, parts[0].material.color);

        // Breaking perfect mode fades the marker parts back to the ink within 1.1 seconds, while
        // the drop and the trail get the exact ink colour.
        EventsManager.OnPlayerBrokePerfectMode();
        Game.Run(1.1f);
        Assert.All(parts, part => AssertNear(ink, part.material.color));
        Assert.Equal(ink, drop.material.color);
        Assert.Equal(ink, MarkerManager.Instance.trail.startColor);
    }

    /// <summary>
    /// Compares only red, green and blue to three decimal places, so a fade that ends near its
    /// target still passes and alpha is ignored.
    /// </summary>
    private static void AssertNear(Color expected, Color actual)
    {
        Assert.Equal(expected.r, actual.r, 3);
        Assert.Equal(expected.g, actual.g, 3);
        Assert.Equal(expected.b, actual.b, 3);
    }
}
