using System.Collections.Generic;
using System.Linq;
using Telretor;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Application.Managers.Abstracts;
using UnityEngine;
using Xunit;
using State = StatesManager.State;

[Collection("Game")]
public class ElementsTests
{
    /// <summary>
    /// Points run every 0.1 along z, both ends included. Path(19f) gives (int)(190) + 1 = 191
    /// points, from z 0 to 19.
    /// </summary>
    private static List<Vector3> Path(float length)
    {
        return Enumerable.Range(0, (int)(length * 10) + 1).Select(i => new Vector3(0f, 0f, i * 0.1f)).ToList();
    }

    private static List<LineRenderer> Dashes()
    {
        // Dashes are sorted by their first z so that neighbouring dashes are compared in order.
        return PoolsManager.GetPoolElements<Line>().Select(line => line.lineRenderer).OrderBy(dash => dash.GetPosition(0).z).ToList();
    }

    [Fact]
    public void DashLinesAreBuiltWithGapsUpToTheFinish()
    {
        LevelsManager.currentLevel = 1;
        LinesManager.Clear();

        LinesManager.Build(Path(19f));
        int built = Dashes().Count;
        LinesManager.Build(Path(120f));
        List<LineRenderer> dashes = Dashes();

        // The longer second build must add at least one dash to what the first build made.
        Assert.InRange(built, 2, dashes.Count - 1);
        Assert.Equal(0f, dashes[0].GetPosition(0).z);
        for (int i = 0; i < dashes.Count; i++)
        {
            float start = dashes[i].GetPosition(0).z;
            float end = dashes[i].GetPosition(dashes[i].positionCount - 1).z;
            // A dash covers its first-to-last span plus one 0.1 step. This must be at least 1.3,
            // with 0.001 of float slack.
            Assert.True(end - start + 0.1f >= 1.3f - 0.001f, "dash " + i + " is short");
            Assert.True(start <= LevelsManager.GetFinishZPoint());
            if (i > 0)
            {
                float previousEnd = dashes[i - 1].GetPosition(dashes[i - 1].positionCount - 1).z;
                // Consecutive dashes leave a gap of 0.15 to 0.5.
                Assert.InRange(start - previousEnd, 0.15f, 0.5f);
            }
        }

        Line used = PoolsManager.GetPoolElements<Line>().First();
        used.isUsedByMarker = true;
        used.lineRenderer.startColor = new Color(1f, 0f, 0f);
        // SetDefaultColors resets every line, including one the marker has flagged and recoloured.
        LinesManager.SetDefaultColors();
        Assert.All(PoolsManager.GetPoolElements<Line>(), line => Assert.Equal((false, Color.gray, Color.gray), (line.isUsedByMarker, line.lineRenderer.startColor, line.lineRenderer.endColor)));

        LinesManager.Clear();
        Assert.Empty(PoolsManager.GetPoolElements<Line>());
    }

    [Fact]
    public void PoolsServeEachPoolableTypeAndReuseElements()
    {
        Assert.IsType<Node>(PoolsManager.GetPool<Node>().GetReference());
        Assert.IsType<Line>(PoolsManager.GetPool<Line>().GetReference());
        Pool drops = PoolsManager.GetPool<Drop>();
        Assert.IsType<Drop>(drops.GetReference());
        Assert.Equal(new[] { drops }, PoolsManager.GetPools<Element>());
        Assert.DoesNotContain(PoolsManager.GetPool<Node>(), PoolsManager.GetPools<Node>());

        drops.Clear();
        Drop first = PoolsManager.CreateElement<Drop>();
        Assert.NotSame(first, PoolsManager.CreateElement<Drop>());
        // Clear deactivates elements instead of removing them. The next CreateElement reuses the
        // first one and activates it again.
        drops.Clear();
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, PoolsManager.CreateElement<Drop>());
        Assert.True(first.gameObject.activeSelf);
    }

    [Fact]
    public void ElementsPauseResumeAndAreClearedOnReset()
    {
        Game.To(State.MENU);
        Drop drop = PoolsManager.CreateElement<Drop>();
        drop.states.create = true;

        Game.To(State.GAME);
        // Pausing hides live elements, and going back to GAME shows them again.
        PlayerLoop.SendPause(true);
        Assert.False(drop.gameObject.activeSelf);
        Game.To(State.GAME);
        Assert.True(drop.gameObject.activeSelf);

        // The reset after a finished run empties the Drop pool and leaves the drop with no
        // children.
        Game.To(State.FINISH, State.MENU);
        Assert.Empty(PoolsManager.GetPoolElements<Drop>());
        Assert.Empty(drop.transform.Cast<Transform>());
    }
}
