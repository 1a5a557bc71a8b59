// Stand-in for Unity's UI and event system (namespaces UnityEngine.UI and UnityEngine.EventSystems): the members
// that the game's scripts and tests call. Nothing is drawn; layout groups keep their settings for the scripts.
using System.Collections.Generic;

namespace UnityEngine {
    [System.Serializable]
    public class RectOffset {
        public int left, right, top, bottom;
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic {
        public string text;
    }

    public class GridLayoutGroup : Behaviour {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class Scrollbar : Behaviour { }

    public class ScrollRect : Behaviour {
        public Scrollbar horizontalScrollbar;
        public float horizontalNormalizedPosition;
    }

    public class RectMask2D : Behaviour {
        // The graphics that this mask clips.
        public HashSet<MaskableGraphic> clippables { get; } = new HashSet<MaskableGraphic>();
        public void AddClippable(MaskableGraphic clippable) { clippables.Add(clippable); }
        public void RemoveClippable(MaskableGraphic clippable) { clippables.Remove(clippable); }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
