/*
 * Shows one inventory item with its count and lets the player drag a copy of its image onto the
 * map through Manager m. Update polls the item's count and sprite and redoes the layout only when
 * they change. During a drag, the floating copy's outline colour shows whether m accepts the spot.
 * After a failed drop, FixedUpdate eases the copy back before the original reappears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragDropObject : BaseItem, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public Manager m;
    public Text countText;
    public Image baseImage;
    public GameObject controlBase;
    public Image controlImage;
    public bool scale = true;

    private Material material;
    /// <summary>
    /// Tile origin as a fraction of the sprite's size, measured from the sprite's centre;
    /// updateSprite sets it.
    /// </summary>
    private Vector2 originOffset;
    private Vector3[] corners = new Vector3[4];
    private Vector2 dragOffset;
    private Vector3 toPos;
    private Bounds b;
    private bool returning;
    private bool loaded;
    /// <summary>
    /// These values force the first Update after OnEnable to refresh the text and the layout.
    /// </summary>
    private int lastCount = -1;
    private Sprite lastSprite = null;

    private float borderSize = 0;
    private float bz = 0;

    void Update() {
        ItemAttrs item = ItemsAttrs.get(name);
        int count = item.count;

        if (count != lastCount) {
            countText.text = "x" + count;
            lastCount = count;
        }

        if (baseImage.sprite != lastSprite) {
            updateSprite();
            lastSprite = baseImage.sprite;
        }
    }

    void updateSprite() {
        // The layout waits until a real sprite replaces the loading placeholder.
        if (baseImage.sprite == null || baseImage.sprite == ImageDynamicLoad.loadingSprite) {
            return;
        }

        ItemAttrs item = ItemsAttrs.get(name);

        if (scale) {
            // Sizes the image as the sprite would appear on screen: the sprite's world size over
            // the camera's view height, mapped onto the canvas, using the smaller axis factor to
            // keep proportions. Example: 200x100 px at 100 ppu is 2x1 units; with orthographicSize
            // 5 that is 0.2x0.1 of the view; on a 1920x1080 canvas the factors are 1.92 and 1.08,
            // so the image becomes 216x108.
            Vector2 normalScreen = baseImage.sprite.rect.size / baseImage.sprite.pixelsPerUnit;
            float worldScreenHeight = Camera.main.orthographicSize * 2f;
            Vector2 normalScreenWorld = normalScreen / worldScreenHeight;
            Vector2 uiScreenSize = this.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta;
            Vector2 uiScreenRelation = new Vector2(Screen.width / uiScreenSize.x, Screen.height / uiScreenSize.y);
            float scaleFactor = Mathf.Min(uiScreenSize.x * normalScreenWorld.x / baseImage.sprite.rect.size.x, uiScreenSize.y * normalScreenWorld.y / baseImage.sprite.rect.size.y);

            baseImage.rectTransform.sizeDelta = baseImage.sprite.rect.size * scaleFactor;
        }


        RectTransform me = GetComponent<RectTransform>();

        // The item's width is the image plus the count text, and the text starts at the image's
        // right edge.
        me.sizeDelta = new Vector2(baseImage.rectTransform.sizeDelta.x + countText.rectTransform.sizeDelta.x, me.sizeDelta.y);

        baseImage.rectTransform.localPosition = new Vector3(baseImage.rectTransform.sizeDelta.x * 0.5f, baseImage.rectTransform.localPosition.y, 0);
        countText.rectTransform.localPosition = new Vector3(baseImage.rectTransform.sizeDelta.x, countText.rectTransform.localPosition.y, 0);

        TileObject t = item.o.GetComponent<TileObject>();

        // The world distance from the tile's origin to its first rotation sprite, converted to
        // sprite pixels, is added to the pivot's offset from the centre. Dividing by the sprite
        // size gives a fraction that getOriginOffset rescales to the image's current size.
        Vector2 originPosOffset = (Vector2)(t.getOriginPos() - t.rotations[0].o.GetComponentInChildren<SpriteRenderer>().transform.position) * baseImage.sprite.pixelsPerUnit;
        Vector2 originCenterOffset = baseImage.sprite.pivot - baseImage.sprite.rect.size * 0.5f;

        originOffset = new Vector2((originCenterOffset.x+originPosOffset.x) / baseImage.sprite.rect.width, (originCenterOffset.y + originPosOffset.y) / baseImage.sprite.rect.height);
    }

    void FixedUpdate() {
        if (returning) {
            // Moves a third of the remaining distance each step, so a copy 90 px away is 60 px
            // away after one step and 40 px after two.
            controlImage.transform.position += (toPos - controlImage.transform.position) / 3;
            if (Vector3.Distance(baseImage.transform.position, controlImage.transform.position) < 1) {
                baseImage.enabled = true;
                countText.enabled = true;
                Destroy(controlImage.gameObject);
                returning = false;
            }
            borderSize = 0;
        }

        if (material != null) {
            // The drawn border moves a tenth of the way to its target each step; going from 0
            // toward 1.5, it first becomes 0.15.
            bz += (borderSize - bz) / 10;
            material.SetFloat("_BorderSize", bz);
        }
    }

    void OnEnable() {
        ItemAttrs item = ItemsAttrs.get(name);

        lastCount = -1;
        lastSprite = null;
        baseImage.enabled = true;
        countText.enabled = true;
        baseImage.sprite = item.sprite;

        // Runs once now so the count and layout are ready before the first frame.
        Update();
    }

    void OnDisable() {
        returning = false;
        if (controlImage != null) {
            Destroy(controlImage.gameObject);
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        controlImage = Instantiate(baseImage);
        controlImage.transform.SetParent(controlBase.transform, false);
        controlImage.transform.position = baseImage.transform.position;
        if (material != null) {
            Destroy(material);
        }
        material = new Material(Shader.Find("UI/Default Outline"));
        controlImage.material = material;
        // Keeping the grab offset stops the copy from jumping to the pointer in OnDrag.
        dragOffset = eventData.position - (Vector2)controlImage.transform.position;
        Destroy(controlImage.GetComponent<ImageDynamicLoad>());
        baseImage.enabled = false;
        countText.enabled = false;
        toPos = baseImage.transform.position;

        if (area != null) {
            area.setActive(false);
        }

        bz = 0;
        borderSize = 0;
    }

    public void OnDrag(PointerEventData eventData) {
        ItemAttrs item = ItemsAttrs.get(name);
        controlImage.transform.position = eventData.position - dragOffset;
        // Screen point under the tile's origin, which m tests instead of the image centre.
        Vector2 offs = (Vector2)controlImage.transform.position + getOriginOffset();
        Debug.DrawRay(Camera.main.ScreenToWorldPoint(new Vector3(offs.x, offs.y, 1)), Vector3.one, Color.red);
        if (m.objectInside(item.o.GetComponent<TileObject>(), offs, item.layer)) {
            if (m.validObject(item.o.GetComponent<TileObject>(), offs, item.layer)) {
                material.SetColor("_BorderColor", m.values.itemDragValidColor);
            } else {
                material.SetColor("_BorderColor", m.values.itemDragInvalidColor);
            }
            borderSize = 1.5f;
        } else {
            borderSize = 0;
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        ItemAttrs item = ItemsAttrs.get(name);
        Vector2 offs = (Vector2)controlImage.transform.position + getOriginOffset();
        Debug.DrawRay(Camera.main.ScreenToWorldPoint(new Vector3(offs.x, offs.y, 1)), Vector3.one, Color.red);

        // A successful placement uses up one item and removes the copy at once; otherwise
        // FixedUpdate brings the copy back.
        if (m.place(item.o.GetComponent<TileObject>(), offs, item.layer)) {
            item.count--;
            baseImage.enabled = true;
            countText.enabled = true;
            Destroy(controlImage.gameObject);
        } else {
            returning = true;
        }

        if (area != null) {
            area.setActive(true);
        }
    }

    Vector2 getOriginOffset() {
        baseImage.rectTransform.GetWorldCorners(corners);
        // Bounds with negative-infinite size hold no point, so after encapsulating the four
        // corners they cover exactly those corners and not the origin.
        b = new Bounds(Vector3.zero, Vector3.one * float.NegativeInfinity);
        b.Encapsulate(corners[0]);
        b.Encapsulate(corners[1]);
        b.Encapsulate(corners[2]);
        b.Encapsulate(corners[3]);

        return new Vector2(originOffset.x * b.size.x, originOffset.y * b.size.y);
    }

    public override bool visible() {
        int count = ItemsAttrs.get(name).count;
        return count>0;
    }

    public override int getOrder() {
        ItemAttrs item = ItemsAttrs.get(name);
        if (item.specialMoney) {
            // Special-money items get 99999 added, so a value of 50 orders as 100049.
            return item.value+99999;
        }
        return item.value;
    }
}
