/*
 * Holds the level's solid tiles as a grid of tile ids, where -1 means empty. Each placed tile is
 * drawn with a pooled object and a sprite from the current tileset.
 */
using UnityEngine;

public class LayerSolid : MonoBehaviour
{
    public int[,] tiles;
    Level level;
    GameObject container;     
      
    public void Initialize(GameObject _container)
    {
        container = _container;
        level = GetComponent<Level>();

        // Indexed [row, column], matching IntVector2 indices whose x is the row and y the column.
        tiles = new int[Constants.ROWS, Constants.COLUMNS];

        for(int i = 0; i < Constants.ROWS; i++)
        {
            for(int j = 0; j < Constants.COLUMNS; j++)
            {
                tiles[i, j] = -1;
            }
        }
    }

    public void PutTile(Vector3 worldPos, IntVector2 index, int idTile)
    {
        CreateTile(worldPos, idTile);            
        tiles[index.x, index.y] = idTile;
    }

    public void PutTile(IntVector2 index, int idTile)
    {
        // Rebuilds the world position from the index: row 0, column 0 lands at (-60, 60), and each
        // step moves one TILESIZE right per column and down per row.
        Vector3 worldPos = new Vector2(-60 + index.y*Constants.TILESIZE, 60-index.x*Constants.TILESIZE);          

        CreateTile(worldPos, idTile);
        tiles[index.x, index.y] = idTile;
    }

    void CreateTile(Vector3 pos, int idTile)
    {
        
        GameObject go = PoolManager.Instance.GetTileBase();
        // If the pool returns nothing, no object is shown, but the caller still writes the array
        // entry.
        if (go != null)
        {
            go.transform.parent = container.transform;
            go.transform.position = pos;
            go.GetComponent<SpriteRenderer>().sprite = level.GetCurrentTileSet().tileSprites[idTile];            
        }
        else
        {
            Debug.Log("cant create tile");
        }          
    }

    public void RemoveTile(IntVector2 index, int idTile)
    {
        // Only the array entry is cleared; the displayed object is handled by the caller.
        tiles[index.x, index.y] = -1;
    }
}
