using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the sprite put on this Image from Resources "Dynamic/&lt;sprite name&gt;", as TileObjectRotation does, and
/// shows loadingSprite until it has loaded.
/// </summary>
public class ImageDynamicLoad : MonoBehaviour {

    public static Sprite loadingSprite = Resources.Load<Sprite>("loading");

    private Image image;
    private ResourceRequest loading;
    private Sprite loaded;

    void Awake() {
        image = GetComponent<Image>();
    }

    void Update() {
        if (image.sprite != null && image.sprite != loadingSprite && image.sprite != loaded) {
            loading = Resources.LoadAsync<Sprite>("Dynamic/" + image.sprite.name);
            image.sprite = loadingSprite;
        }
        if (loading != null && loading.isDone) {
            loaded = (Sprite)loading.asset;
            image.sprite = loaded;
            loading = null;
        }
    }
}
