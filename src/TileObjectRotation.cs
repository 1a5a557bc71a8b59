/**
 * Script do GameObject
 **/
using UnityEngine;
using System.Collections.Generic;

/**
 * Classe para rotação do objeto basico
 **/
public class TileObjectRotation : MonoBehaviour {

	//Quantidade de ordens por camada
	private static int maxSprites = 3;

	//Sprites pintáveis
	public SpriteRenderer[] colorSprites;

	//Referências aos GameObject da rotação
	private List<Renderer> renderers = null;
    //Carregamentos dos sprites
    private ResourceRequest[] loadings;
    /// <summary>
    /// When false, getSprites only gathers the renderers and leaves the sprites already assigned in
    /// place.
    /// </summary>
    public bool loadSprite = true;
    private bool isLoaded = true;

    /// <summary>
    /// Polls the async loads each frame and swaps in each finished sprite; isLoaded stays false
    /// while any request is still pending.
    /// </summary>
    void Update() {
        isLoaded = true;
        if (loadings != null) {
            for (int i = 0; i < loadings.Length; i++) {
                // Slots stay null for renderers that are not sprites or had no sprite, so they
                // never block isLoaded.
                if (loadings[i] == null) continue;
                if (loadings[i].isDone) {
                    ((SpriteRenderer)renderers[i]).sprite = (Sprite)loadings[i].asset;
                } else {
                    isLoaded = false;
                }
            }
        }
    }

    //Esconde este objeto
    public void hide() {
		gameObject.SetActive(false);
	}	

	//Mostra este objeto
	public void show() {
		gameObject.SetActive(true);
	}

	//Pega a lista de sprites
	public List<Renderer> getSprites() {
		if (renderers==null) {
			//Pega as referencias
			renderers = new List<Renderer>();
            // Includes inactive children, so indices in loadings line up with this list even for
            // hidden parts.
            renderers.AddRange(GetComponentsInChildren<Renderer>(true));
            loadings = new ResourceRequest[renderers.Count];

            //Carrega os sprites dinamicos
            if (loadSprite) {
                for (int i = 0; i < renderers.Count; i++) {
                    if (renderers[i] is SpriteRenderer && ((SpriteRenderer)renderers[i]).sprite != null) {
                        // The loaded asset replaces the placeholder by name, so the resource must
                        // sit at Dynamic/ under the same sprite name.
                        loadings[i] = Resources.LoadAsync<Sprite>("Dynamic/" + ((SpriteRenderer)renderers[i]).sprite.name);
                    }
                }
                // Set only when loading was requested; Update flips it back once every request is
                // done.
                isLoaded = false;
            }
		}
		return renderers;
	}

    //Define a camada
    public void setLayer(int baseLayer, int layerOffset, int layer) {
        //Todos os sprites dessa imagem
        List<Renderer> sprites = getSprites();
        int localZ = 0;
        foreach (Renderer r in sprites) {
            TileObjectSprite tileSprite = r.GetComponent<TileObjectSprite>();
            // Sprites with lockOrder keep their editor order and do not consume a localZ slot.
            if (tileSprite != null && tileSprite.lockOrder) continue;

            r.sortingLayerID = baseLayer;
            // Each layer reserves maxSprites orders; with offset 100, layer 4 and maxSprites 3 the
            // sprites get 112, 113, 114. A fourth sprite would collide with the next layer.
            r.sortingOrder = layerOffset + layer * maxSprites + localZ++;
        }
    }

    //Detecta se o ponto p está em um objeto
	public bool pointInside(Vector2 p) {
		List<Renderer> sprites = getSprites();
		foreach (Renderer r in sprites) {
			if (r is SpriteRenderer) {//O objeto é um sprite
				SpriteRenderer s = (SpriteRenderer)r;
				Sprite sprite = s.sprite;
				// Converts p into a 0..1 position inside the sprite bounds, mirrored when the
				// scale on that axis is negative.
				Vector2 dist = p - (Vector2)s.bounds.min;
				float px = 0;
				float py = 0;
				if (s.transform.lossyScale.x > 0) {
					px = dist.x/ s.bounds.size.x;
				} else {
					px = 1 - dist.x/ s.bounds.size.x;
				}
				if (s.transform.lossyScale.y > 0) {
					py = dist.y/ s.bounds.size.y;
				} else {
					py = 1 - dist.y/ s.bounds.size.y;
				}

				// Points outside this sprite's bounds fall through to the next renderer.
				if (px < 0 || px > 1 || py < 0 || py > 1) {
					continue;
				}

				float dx = px*sprite.texture.width;
				float dy = py*sprite.texture.height;
				try {
					// GetPixel throws when the texture is not readable, and that case counts as a
					// miss.
					Color color = sprite.texture.GetPixel((int)dx, (int)dy);
					// Nearly transparent pixels do not count as a hit, so taps pass through empty
					// parts of the image.
					if (color.a > 0.1f) {
						return true;
					}
				} catch (UnityException) {
					//Textura não setada
				}			
			}
		}
		return false;
	}

	//Altera a transparência do objeto
	public void setAlpha(float a) {
		List<Renderer> sprites = getSprites();
		foreach (Renderer s in sprites) {
			if (s is SpriteRenderer) {
				TileObjectSprite tileSprite = s.GetComponent<TileObjectSprite>();
				if (tileSprite != null && tileSprite.lockMaterial) continue;
				Color c = ((SpriteRenderer)s).color;
				c.a = a;
				((SpriteRenderer)s).color = c;
			}
		}
	}

	//Altera a cor do objeto
	public void setColor(Color c) {
		// When colorSprites is set, only those are tinted and the rest keep their colour.
		if (colorSprites.Length > 0) {
			foreach (Renderer s in colorSprites) {
				if (s is SpriteRenderer) {
					TileObjectSprite tileSprite = s.GetComponent<TileObjectSprite>();
					if (tileSprite != null && tileSprite.lockMaterial) continue;
					((SpriteRenderer)s).color = c;
				}
			}
		} else {
			List<Renderer> sprites = getSprites();
			foreach (Renderer s in sprites) {
				if (s is SpriteRenderer) {
					TileObjectSprite tileSprite = s.GetComponent<TileObjectSprite>();
					if (tileSprite != null && tileSprite.lockMaterial) continue;
					((SpriteRenderer)s).color = c;
				}
			}
		}
	}

    //Cor para colocar por cima
    public void setOverColor(Color c) {
        List<Renderer> sprites = getSprites();
        foreach (Renderer s in sprites) {
            if (s is SpriteRenderer) {
                TileObjectSprite tileSprite = s.GetComponent<TileObjectSprite>();
                if (tileSprite != null && tileSprite.lockMaterial) continue;
                // Using .material creates a per-renderer instance, so the tint does not leak to
                // other objects that share the material.
                s.material.SetColor("_OverColor", c);
            }
        }
    }

	//Altera a borda
	public void setBorder(float size) {
		List<Renderer> sprites = getSprites();
		foreach (Renderer s in sprites) {
			if (s is SpriteRenderer) {
                TileObjectSprite tileSprite = s.GetComponent<TileObjectSprite>();
                if (tileSprite != null && tileSprite.lockMaterial) continue;
				s.material.SetFloat("_BorderSize", size);
			}
		}
	}

	//Altera o material
	public void setMaterial(Material m) {
        // A null material is ignored so the current one stays in place.
        if (m == null) return;
		List<Renderer> sprites = getSprites();
		foreach (Renderer s in sprites) {
			if (s is SpriteRenderer) {
                TileObjectSprite tileSprite = s.GetComponent<TileObjectSprite>();
                if (tileSprite != null && tileSprite.lockMaterial) continue;
				s.material = m;
			}
		}
	}

    //Indica se os sprites foram carregados
    public bool loaded() {
        // An object inactive in the hierarchy counts as loaded, because Update never runs while it
        // is inactive and it would otherwise block forever.
        return isLoaded || !gameObject.activeInHierarchy;
    }
}
