/*
 * Tracks the mouse each frame and converts its position into a grid cell, the cell's center in
 * world space and an index into the level's tile array. It also moves a marker to follow the
 * cursor.
 */
using System;
using UnityEngine;

[Serializable]
public struct IntVector2
{
    public int x, y;
    public IntVector2(int p1, int p2)
    {
        x = p1;
        y = p2;
    }
}

public class Grid : MonoBehaviour
{
    public Camera my_camera;
    public IntVector2 curGridCoord;
    public Vector2 curWorldPosition;
    public Vector2 curMouseWorldPosition;
    public IntVector2 curArrayPosition;
    
    public GameObject gridMarker;

    void Update()
    {
        MousePositionToCoordinate(Input.mousePosition);
        // The marker sits 4 units below the snapped center, the same offset DrawTile uses when
        // placing actors.
        gridMarker.transform.position = curWorldPosition + Vector2.down * 4f;
    }

    void MousePositionToCoordinate(Vector2 mousePosition)
    {
        curWorldPosition = my_camera.ScreenToWorldPoint(mousePosition);
        // Keeps the unsnapped point, because curWorldPosition is overwritten with the cell center
        // below.
        curMouseWorldPosition = curWorldPosition;
        //Convert Coordinate to Col/Row
        curGridCoord = new IntVector2(ConvertToColumn(curWorldPosition.x), ConvertToRow(curWorldPosition.y));
        //Convert Col/Row to coordinateWorld
        curWorldPosition.x = curGridCoord.x * Constants.TILESIZE + Constants.TILESIZE2;
        curWorldPosition.y = curGridCoord.y * Constants.TILESIZE + Constants.TILESIZE2;
        //Calculate array index based in coordinates
        CalculateArrayIndex();
    }

    int ConvertToColumn(float x)
    {
        // Floor, not truncation, keeps negative positions in the right cell: an x of -0.5 tiles
        // gives column -1, not 0.
        return (int)Mathf.Floor(x / Constants.TILESIZE);
    }

    int ConvertToRow(float y)
    {
        return (int)Mathf.Floor(y / Constants.TILESIZE);
    }

    void CalculateArrayIndex()
    {
        // Row is |y - 7| and column is |x + 8|: cell (-8, 7) maps to index (0, 0), and cell (7,
        // -6) maps to (13, 15).
        curArrayPosition = new IntVector2(Mathf.Abs(curGridCoord.y - 7), Mathf.Abs(curGridCoord.x + 8));
    }
}
