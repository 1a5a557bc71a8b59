using UnityEngine;
using UnityEngine.UI;

public class AutoGridLayout : MonoBehaviour {

    public RectTransform view;
    public int space = 20;
    public int verticalSpace = 20;

    private RectTransform r;
    private GridLayoutGroup g;

    private int n;

    void OnEnable() {
        r = GetComponent<RectTransform>();
        g = GetComponent<GridLayoutGroup>();
        g.padding.left = space;
        g.padding.right = space;
        g.padding.top = verticalSpace;
        g.padding.bottom = verticalSpace;

        // The columns that fit are cells across the width minus side padding; for example, 1000
        // minus 40 with 300-wide cells gives n = 3.
        float w = r.rect.width - space * 2;
        // There is one column at least, even with less room than one cell.
        n = Mathf.Max(1, (int)(w / g.cellSize.x));

        // The leftover width is shared among the gaps so the columns fill the row: 960 minus 900,
        // over 2 gaps, is 30. A single column has no gap to share it.
        g.spacing = new Vector2(n > 1 ? (w - n * g.cellSize.x) / (n - 1) : 0, g.spacing.y);
    }

    void Update() {
        // The content height follows the child count, rounded up to whole rows.
        int rows = Mathf.CeilToInt(r.childCount / (float)n);
        view.sizeDelta = new Vector2(view.sizeDelta.x, rows * g.cellSize.y + rows * g.spacing.y + g.padding.top + g.padding.bottom);
    }
}
