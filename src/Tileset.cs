/*
 * Asset holding sprites indexed by tile type id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tileset : ScriptableObject {

	public List<Sprite> tileSprites;

	public Sprite GetTilesByType(int id) {
		// An id outside tileSprites throws ArgumentOutOfRangeException.
		return tileSprites [id];
	}

}
