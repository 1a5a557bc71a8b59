/*
 * Builds small scenes and checks, frame by frame, how held items are dragged from a scrolling list
 * onto the tile map, how the list orders and hides entries, when the dragon port buttons show, and
 * how a TileObjectRotation sorts, hit-tests and tints its sprites. Build sets the map, list and
 * controlBase fields that the first two tests read, and it must run before they drag anything.
 * Each test plays its scene, then advances frames before asserting, because several effects only
 * land on a later frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ItemTests : Scene {
    Manager map;
    ItemsArea list;
    GameObject controlBase;

    // A 4 by 4 map of unit tiles from the world's origin, seen by a camera 10 units high on a 1280 by 720 screen.
    void Build(params ItemAttrs[] items) {
        Add<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        TileSize size = Add<TileSize>();
        // These three points give the tile axes that the test checks: width is p0 minus pw,
        // (1,1)-(0,1) = (1,0), and height is p0 minus ph, (1,1)-(1,0) = (0,1).
        size.p0 = Child(size, 1, 1);
        size.pw = Child(size, 0, 1);
        size.ph = Child(size, 1, 0);
        map = Add<Manager>();
        map.origin = map.transform;
        map.width = map.height = 4;
        map.values = new Manager.Values { itemDragValidColor = Color.green, itemDragInvalidColor = Color.red };
        TileObject boat = Add<TileObject>();
        SpriteRenderer sprite = Add<SpriteRenderer>(boat);
        sprite.sprite = Sprite("boat", 64, 48);
        sprite.gameObject.AddComponent<TileObjectRotation>().colorSprites = new SpriteRenderer[0];
        boat.rotations = new[] { new TileObject.Rotation { o = sprite.gameObject } };
        // Every item shares the one boat object and its sprite, so each drop places a copy of that
        // boat.
        foreach (ItemAttrs item in items) {
            item.o = boat.gameObject;
            item.sprite = sprite.sprite;
        }
        Add<ItemsAttrs>().items = items;
        Canvas canvas = Add<Canvas>();
        canvas.transform.localPosition = new Vector3(640, 360);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
        controlBase = Child(canvas);
        list = Add<ItemsArea>(canvas);
        list.scroll = list.gameObject.AddComponent<ScrollRect>();
        list.gameObject.AddComponent<AutoList>();
        // The list entries follow the order of items, and each one gets its own count text and
        // base image.
        foreach (ItemAttrs attrs in items) {
            DragDropObject item = Add<DragDropObject>(list);
            item.name = attrs.name;
            item.m = map;
            item.controlBase = controlBase;
            item.countText = Add<Text>(item);
            item.baseImage = Add<Image>(item);
            item.baseImage.gameObject.AddComponent<ImageDynamicLoad>();
        }
        // Three frames give the scene time to fill in the list entries before a test reads them.
        Play();
        Frames(3);
    }

    static PointerEventData At(Vector2 screenPoint) {
        return new PointerEventData { position = screenPoint };
    }

    /// <summary>
    /// A 720 pixel screen over 10 units gives 72 pixels a unit, with the screen centre at the
    /// world's origin; for example, Tile(1, 1) is the centre of tile (1,1), world (1.5, 1.5), at
    /// screen (748, 468).
    /// </summary>
    static Vector2 Tile(int x, int y) {
        return new Vector2(640 + (x + 0.5f) * 72, 360 + (y + 0.5f) * 72);
    }

    [Fact]
    public void DroppedItemTakesAFreeTileElseGlidesBack() {
        Build(new ItemAttrs { name = "boat", count = 3, value = 10 });
        Assert.Equal(new Vector2(1, 0), TileSize.width);
        Assert.Equal(new Vector2(0, 1), TileSize.height);
        DragDropObject item = list.GetComponentInChildren<DragDropObject>();
        Assert.Equal("x3", item.countText.text);
        // These are the boat sprite's 64 by 48 pixels times 0.72.
        Assert.Equal(new Vector2(46.08f, 34.56f), item.baseImage.rectTransform.sizeDelta);
        Vector2 slot = item.baseImage.transform.position;

        // Dragging hides the slot image and stops the list scrolling, and the dragged copy lives
        // under controlBase until the drag ends.
        item.OnBeginDrag(At(slot));
        Assert.False(item.baseImage.enabled || list.scroll.enabled);
        Assert.Equal(1, controlBase.transform.childCount);
        // The outline material is kept here so that later checks read the same instance that the
        // drag tints.
        Material outline = item.controlImage.material;
        item.OnDrag(At(Tile(1, 1)));
        Frames(1);
        Assert.Equal(Tile(1, 1), (Vector2)item.controlImage.transform.position);
        Assert.Equal(Color.green, outline.GetColor("_BorderColor"));
        Assert.True(outline.GetFloat("_BorderSize") > 0);
        // Tile (1,1) is free, so the drop places a boat there and lowers the count from 3 to 2.
        item.OnEndDrag(At(Tile(1, 1)));
        TileObjectRotation placed = map.GetComponentInChildren<TileObjectRotation>();
        // loaded() turns true once the placed boat's parent is deactivated, and it stays true
        // after reactivation.
        Assert.False(placed.loaded());
        placed.transform.parent.gameObject.SetActive(false);
        Assert.True(placed.loaded());
        placed.transform.parent.gameObject.SetActive(true);
        Frames(1);
        Assert.True(placed.loaded());
        SpriteRenderer placedSprite = placed.GetComponent<SpriteRenderer>();
        Assert.Equal("boat", placedSprite.sprite.name);
        Assert.NotSame(item.baseImage.sprite, placedSprite.sprite);
        Assert.Equal(new Vector2(1, 1), (Vector2)placed.transform.position);
        Assert.Equal(6, placedSprite.sortingOrder);
        Assert.Equal("x2", item.countText.text);
        Assert.True(item.baseImage.enabled && list.scroll.enabled);
        Assert.Equal(0, controlBase.transform.childCount);

        // Tile (1,1) is now taken, so the same tile turns the outline red.
        item.OnBeginDrag(At(slot));
        outline = item.controlImage.material;
        item.OnDrag(At(Tile(1, 1)));
        Frames(1);
        Assert.Equal(Color.red, outline.GetColor("_BorderColor"));
        // Screen point (10,10) lies off the map, and after 60 frames the border has faded almost
        // to nothing.
        item.OnDrag(At(new Vector2(10, 10)));
        Frames(60);
        Assert.True(outline.GetFloat("_BorderSize") < 0.01f);
        item.OnEndDrag(At(new Vector2(10, 10)));
        float away = Vector3.Distance(slot, item.controlImage.transform.position);
        Frames(1);
        // Each frame the released copy covers a third of its way back to the slot, so after one
        // frame two thirds of the gap remain.
        Assert.Equal(away * 2 / 3, Vector3.Distance(slot, item.controlImage.transform.position), 2);
        Assert.False(item.baseImage.enabled);
        Frames(30);
        Assert.True(item.baseImage.enabled);
        Assert.Equal(0, controlBase.transform.childCount);
        Assert.Equal("x2", item.countText.text);

        // With one boat left, a good drop uses it up: the list entry goes inactive, and the map
        // holds the boats from the drops on (1,1) and (2,3).
        ItemsAttrs.get("boat").count = 1;
        item.OnBeginDrag(At(slot));
        item.OnDrag(At(Tile(2, 3)));
        item.OnEndDrag(At(Tile(2, 3)));
        Frames(1);
        Assert.False(item.gameObject.activeSelf);
        Assert.Equal(2, map.GetComponentsInChildren<TileObject>(true).Length);
    }

    [Fact]
    public void ListShowsHeldItemsWithSpecialMoneyOnesLast() {
        Build(new ItemAttrs { name = "statue", count = 1, value = 10, specialMoney = true },
            new ItemAttrs { name = "buoy", count = 1, value = 50 },
            new ItemAttrs { name = "crate", count = 0, value = 20 },
            new ItemAttrs { name = "net", count = 2, value = 5 });
        // The list sorts by value, 5, 20 and 50, and puts the specialMoney statue last whatever
        // its value; the crate, held 0 times, stays in the list but inactive.
        Transform[] items = Enumerable.Range(0, 4).Select(i => list.transform.GetChild(i)).ToArray();
        Assert.Equal(new[] { "net", "crate", "buoy", "statue" }, items.Select(t => t.name));
        Assert.Equal(new[] { true, false, true, true }, items.Select(t => t.gameObject.activeSelf));
        // The inactive crate is left out of the position check.
        Assert.True(items[0].localPosition.x < items[2].localPosition.x && items[2].localPosition.x < items[3].localPosition.x);
    }

    [Fact]
    public void DragonPortControlsFollowThePortAndTheDragon() {
        ItemAttrs dragon = new ItemAttrs { name = "dragon", o = Child() };
        Add<ItemsAttrs>().items = new[] { dragon };
        DragonsViewManager manager = Add<DragonsViewManager>();
        manager.showButton = Child(manager);
        manager.hideButton = Child(manager);
        manager.view = Child(manager);
        manager.removeButton = Child(manager.view.transform);
        manager.buttonsView = Child(manager);
        Castle castle = Add<Castle>();
        Play();
        // The order here is show button, hide button, view and buttons view, the same order as the
        // flags passed to AssertShown.
        GameObject[] controls = { manager.showButton, manager.hideButton, manager.view, manager.buttonsView };
        // A frame passes first, so each check sees the state after the managers have run.
        void AssertShown(params bool[] shown) {
            Frames(1);
            Assert.Equal(shown, controls.Select(o => o.activeSelf));
        }
        AssertShown(false, false, false, true);
        castle.heliport = Add<Heliport>(castle);
        AssertShown(true, false, false, true);
        manager.show();
        AssertShown(false, true, true, false);
        Assert.False(manager.removeButton.activeSelf);
        // The remove button shows only while the heliport holds a dragon.
        castle.heliport.replace("dragon");
        Frames(1);
        Assert.True(manager.removeButton.activeSelf);
        manager.remove();
        Frames(1);
        Assert.False(manager.removeButton.activeSelf);
        Assert.True(castle.getDragon() == null);
        manager.hide();
        AssertShown(true, false, false, true);
        // With the multiplayer view on, show() opens nothing and the show button stays hidden, and
        // hiding while that view is on brings the show button back only once it is switched off.
        MultiplayerSocial.instance.view = true;
        manager.show();
        AssertShown(false, false, false, true);
        manager.hide();
        MultiplayerSocial.instance.view = false;
        AssertShown(true, false, false, true);
    }

    [Fact]
    public void TileObjectRotationOrdersHitsAndTintsItsSprites() {
        TileObjectRotation rotation = Add<TileObjectRotation>();
        rotation.loadSprite = false;
        rotation.colorSprites = new SpriteRenderer[0];
        Texture2D texture = new Texture2D(4, 4);
        // The two left columns of the 4 by 4 texture are black; at 4 pixels a unit the sprite is
        // one unit wide and centred, so x below 0 falls on the black half.
        for (int x = 0; x < 2; x++) for (int y = 0; y < 4; y++) texture.SetPixel(x, y, Color.black);
        SpriteRenderer shell = Add<SpriteRenderer>(rotation);
        shell.sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 4);
        SpriteRenderer mast = Add<SpriteRenderer>(rotation);
        SpriteRenderer flag = Add<SpriteRenderer>(rotation);
        flag.transform.localPosition = new Vector3(10, 10);
        flag.sortingOrder = 7;
        TileObjectSprite locked = flag.gameObject.AddComponent<TileObjectSprite>();
        // The flag keeps its own sorting order and material, and the checks below show that it
        // also keeps its alpha and colour.
        locked.lockOrder = locked.lockMaterial = true;
        Play();

        // For these arguments the unlocked sprites get 112 and 113 in child order, and the locked
        // flag keeps 7.
        rotation.setLayer(5, 100, 4);
        Assert.Equal(new[] { 112, 113, 7 }, new[] { shell.sortingOrder, mast.sortingOrder, flag.sortingOrder });
        Assert.Equal(5, shell.sortingLayerID);

        Assert.True(rotation.pointInside(new Vector2(-0.25f, 0)));
        Assert.False(rotation.pointInside(new Vector2(0.25f, 0)));
        Assert.False(rotation.pointInside(new Vector2(2, 0)));
        // Mirroring the shell moves the black half to positive x.
        shell.transform.localScale = new Vector3(-1, 1, 1);
        Assert.True(rotation.pointInside(new Vector2(0.25f, 0)));
        Assert.False(rotation.pointInside(new Vector2(-0.25f, 0)));
        // The texture is no longer readable after this call, and the same point then counts as
        // outside.
        texture.Apply(false, true);
        Assert.False(rotation.pointInside(new Vector2(0.25f, 0)));

        rotation.setAlpha(0.5f);
        Assert.Equal(new[] { 0.5f, 0.5f, 1 }, new[] { shell.color.a, mast.color.a, flag.color.a });
        rotation.setColor(Color.red);
        Assert.Equal(new[] { Color.red, Color.red, Color.white }, new[] { shell.color, mast.color, flag.color });
        // Once colorSprites is set, only the sprites in it are tinted; the shell keeps the red it
        // had, and the locked flag stays white.
        rotation.colorSprites = new[] { mast, flag };
        rotation.setColor(Color.green);
        Assert.Equal(new[] { Color.red, Color.green, Color.white }, new[] { shell.color, mast.color, flag.color });
        rotation.setOverColor(Color.green);
        rotation.setBorder(2);
        Assert.Equal(Color.green, shell.material.GetColor("_OverColor"));
        Assert.Equal(2, shell.material.GetFloat("_BorderSize"));
        Assert.Equal(0, flag.material.GetFloat("_BorderSize"));
        Assert.NotEqual(Color.green, flag.material.GetColor("_OverColor"));
        Material before = shell.material, outline = new Material(Shader.Find("Sprites/Outline"));
        // A null material leaves each sprite's material as it was.
        rotation.setMaterial(null);
        Assert.Same(before, shell.material);
        rotation.setMaterial(outline);
        Assert.Same(outline, shell.material);
        Assert.NotSame(outline, flag.material);
    }
}
