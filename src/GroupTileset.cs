/*
 * Asset that holds a list of tilesets, stored as a ScriptableObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupTileset : ScriptableObject
{
    public List<Tileset> tilesets;
}
