/*
 * Checks four layout components on live UI objects: a grid that spreads spare width and sizes its
 * view by whole rows, a left-to-right list, a scroll view held at its left edge, and a masked bar.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LayoutTests : Scene {
    [Fact]
    public void GridSharesTheLeftoverWidthAndCountsWholeRows() {
        RectTransform view = (RectTransform)Child().transform;
        AutoGridLayout grid = Add<AutoGridLayout>();
        GridLayoutGroup group = grid.gameObject.AddComponent<GridLayoutGroup>();
        // Three 300-wide cells fit in 1000, leaving 100, which the asserts expect as two gaps of
        // 30 plus 20 on each side.
        group.cellSize = new Vector2(300, 200);
        ((RectTransform)grid.transform).sizeDelta = new Vector2(1000, 500);
        grid.view = view;
        for (int i = 0; i < 7; i++) Child(grid);
        Play();
        Frames(1);
        Assert.Equal(30, group.spacing.x);
        Assert.Equal(20, group.padding.left);
        // Seven children over three columns make three rows of 200, plus 40.
        Assert.Equal(3 * 200 + 40, view.sizeDelta.y);

        ((RectTransform)grid.transform).sizeDelta = new Vector2(400, 500);
        // At width 400 only one column fits, so the gap is 0 and seven rows are counted once the
        // component is enabled again.
        grid.enabled = false;
        grid.enabled = true;
        Frames(1);
        Assert.Equal(0, group.spacing.x);
        Assert.Equal(7 * 200 + 40, view.sizeDelta.y);
    }

    [Fact]
    public void ListLaysOutActiveChildrenLeftToRight() {
        AutoList list = Add<AutoList>();
        list.space = 10;
        RectTransform[] children = new RectTransform[4];
        for (int i = 0; i < 4; i++) {
            children[i] = (RectTransform)Child(list).transform;
            children[i].sizeDelta = new Vector2(100, 50);
        }
        children[1].localScale = new Vector3(2, 1, 1);
        children[2].gameObject.SetActive(false);
        Play();
        Frames(1);
        // Each active child starts after the previous one's scaled width plus 10: 10, then 10 +
        // 100 + 10 = 120, then 120 + 200 + 10 = 330, with the inactive child skipped and the list
        // ending at 330 + 100 + 10 = 440.
        Assert.Equal(new[] { 10f, 120f, 330f }, new[] { children[0].localPosition.x, children[1].localPosition.x, children[3].localPosition.x });
        Assert.Equal(440, ((RectTransform)list.transform).sizeDelta.x);
    }

    [Fact]
    public void ScrollOpensAtTheLeftEdgeAndStaysThereWhileItsBarIsHidden() {
        ScrollRect scroll = Add<ScrollRect>();
        scroll.horizontalScrollbar = Add<Scrollbar>(scroll);
        scroll.gameObject.AddComponent<AutoScroll>();
        scroll.horizontalNormalizedPosition = 0.7f;
        Play();
        Assert.Equal(0, scroll.horizontalNormalizedPosition);
        scroll.horizontalNormalizedPosition = 0.5f;
        Frames(1);
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
        // With the bar visible the hand-set 0.5 held; hiding it sends the position back to 0 on
        // the next frame.
        scroll.horizontalScrollbar.gameObject.SetActive(false);
        Frames(1);
        Assert.Equal(0, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void BarShowsItsShareOfTheFillClippedWhileEnabled() {
        BarView bar = Add<BarView>();
        bar.mask = Add<RectMask2D>(bar);
        bar.fill = Add<Image>(bar.mask);
        Play();
        bar.Build(0.5f);
        Assert.Equal(0.5f, bar.fill.transform.lossyScale.x);
        Assert.Contains(bar.fill, bar.mask.clippables);
        bar.enabled = false;
        Assert.DoesNotContain(bar.fill, bar.mask.clippables);
        // Enabling the bar while its object is inactive must not register the fill; activating the
        // object does.
        bar.gameObject.SetActive(false);
        bar.enabled = true;
        Assert.DoesNotContain(bar.fill, bar.mask.clippables);
        bar.gameObject.SetActive(true);
        Assert.Contains(bar.fill, bar.mask.clippables);
    }
}
