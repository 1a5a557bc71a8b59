/**
 * Script do GameObject
 **/
using UnityEngine;

/**
 * Configuração de um sprite do objeto
 **/
public class TileObjectSprite : MonoBehaviour {

	/// <summary>
	/// Excludes this sprite from tint, outline and material changes made through
	/// TileObjectRotation.
	/// </summary>
	public bool lockMaterial = false;
    /// <summary>
    /// Keeps the sortingOrder this sprite already has.
    /// </summary>
    public bool lockOrder = false;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
