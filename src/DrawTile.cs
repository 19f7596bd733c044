/*
 * Turns mouse clicks in the level editor into edits of the current level. The edit depends on a
 * drawing mode chosen through the Enable methods. Each frame, Update checks the left and right
 * mouse buttons and dispatches to a place or remove method for the active mode. Every action first
 * checks that the grid cell under the cursor, read from the MiniEditor's Grid, lies inside the
 * editable bounds. It then either writes to the solid, actor or coordinate layer of
 * Game.Instance.level, or finds an object with a circle cast and hands it to a MiniEditor popup or
 * the move layout.
 */
using System;
using UnityEngine;

public class DrawTile : MonoBehaviour
{
    [HideInInspector]
    public MiniEditor miniEditor;
    /// <summary>
    /// Tile sprite index that PutTile passes to the solid layer; set by EnableDrawTiles.
    /// </summary>
    public int currentIdSprite;
    public int currentIdActor;
    public int currentIdCoord;
    /// <summary>
    /// Masks for the circle casts: ground for tiles, actors for remove, edit and rotate,
    /// actors-only for move, and coordinates for coordinate removal.
    /// </summary>
    public LayerMask groundLayerMask, actorsLayerMask, actorsOnlyLayerMask, coordinatesMask;
    public string currentStringCoord = String.Empty;
    /// <summary>
    /// Active mode, stored as an int cast from TypeDraw; -1 means no mode, so clicks fall through
    /// every branch and do nothing.
    /// </summary>
    public int typeDraw = -1;

    [Header("limits")]
    int limitYButtom = -7;
    int limitYTop = 8;
    int limitXLeft = -9;
    int limitXRight = 8;     

    // Use this for initialization
    void Start()
    {
        // MiniEditor is looked up on the same GameObject; every action reads the cursor cell
        // through its grid, so this must succeed before clicks are handled.
        miniEditor = GetComponent<MiniEditor>();
    }

    public void EnableEdit()
    {
        typeDraw = (int)TypeDraw.Edit;
    }

    public void EnableMove()
    {
        typeDraw = (int)TypeDraw.Move;
    }

    public void EnableRotateMode()
    {
        typeDraw = (int)TypeDraw.Rotate;
    }

    public void EnableDrawTiles(int _idtile)
    {
        typeDraw = (int)TypeDraw.Tile;
        currentIdSprite = _idtile;
    }

    public void EnableDrawActor(int _idactor)
    {
        typeDraw = (int)TypeDraw.Actor;
        currentIdActor = _idactor;
    }

    /// <summary>
    /// PutCoordinate resets the mode after one placement, so each call to this method allows a
    /// single coordinate.
    /// </summary>
    public void EnableDrawCoords(int _idCoord, string coords)
    {
        typeDraw = (int)TypeDraw.Coord;
        currentIdCoord = _idCoord;
        currentStringCoord = coords;
    }

    /// <summary>
    /// Clearing the mode and disabling the component stops Update from running until the component
    /// is enabled again.
    /// </summary>
    public void DisableDraw()
    {
        typeDraw = -1;
        enabled = false;
    }
	void Update () {
        // A left click performs the mode's main action; at most one branch runs per frame.
        if(Input.GetMouseButtonDown(0))
        {
            if(typeDraw == (int)TypeDraw.Tile)
            {
                PutTile();
            }
            else if(typeDraw == (int)TypeDraw.Actor)
            {
                PutActor();
            }
            else if (typeDraw == (int)TypeDraw.Coord)
            {
                PutCoordinate();
            }
            else if(typeDraw == (int)TypeDraw.Edit)
            {
                EditActor();
            }
            else if(typeDraw == (int)TypeDraw.Rotate)
            {
               RotateActor();
            }
            else if (typeDraw == (int)TypeDraw.Move)
            {
                MoveActor();
            }

        }

        // A right click removes; Rotate and Move have no right-click action.
        if (Input.GetMouseButtonDown(1))
        {
            if (typeDraw == (int)TypeDraw.Tile)
            {               
                RemoveTile();
            }
            else if (typeDraw == (int)TypeDraw.Actor)
            {
                RemoveActor();
            }
            else if (typeDraw == (int)TypeDraw.Coord)
            {               
                RemoveCoordinate();
            }
            else if(typeDraw == (int)TypeDraw.Edit)
            {
                // In Edit mode a right click clears whatever sits under the cursor on all three
                // layers; each call logs its own message when its cast finds nothing.
                RemoveTile();
                RemoveActor();
                RemoveCoordinate();
            }
        }
	}

    public void EditActor()
    {
        if (IsOnLimits())
        {
            // Casts a circle of radius 4 from the snapped cell center, sweeping 4 units downward,
            // and takes the first actor hit.
            RaycastHit2D hit = Physics2D.CircleCast(miniEditor.grid.curWorldPosition, 4f, Vector3.down, 4f, (int)actorsLayerMask);
            if (hit)
            {
                // An actor carrying both MissilBase and Movible opens both popups in turn.
                if (hit.collider.gameObject.GetComponent<MissilBase>() != null)
                {
                    miniEditor.OpenMissilePopup(hit.collider.gameObject.GetComponent<MissilBase>());
                }
                if (hit.collider.gameObject.GetComponent<Movible>() != null)
                {
                    miniEditor.OpenMoviblePopup(hit.collider.gameObject.GetComponent<Movible>());
                }
            }
            else
            {
                Debug.Log("ERROR BORRANDO ACTOR");
            }
        }
    }

    public void MoveActor()
    {
        if (IsOnLimits())
        {
            // Uses the actors-only mask, unlike edit and rotate, and passes the hit GameObject to
            // the move layout.
            RaycastHit2D hit = Physics2D.CircleCast(miniEditor.grid.curWorldPosition, 4f, Vector3.down, 4f, (int)actorsOnlyLayerMask);
            if (hit)
            {
                miniEditor.ShowLayoutMove(hit.collider.gameObject);
            }
            else
            {
                Debug.Log("ERROR MOVIENDO ACTOR");
            }
        }
    }

    public void RotateActor()
    {      
        if (IsOnLimits())
        {
            RaycastHit2D hit = Physics2D.CircleCast(miniEditor.grid.curWorldPosition, 4f, Vector3.down, 4f, (int)actorsLayerMask);
            if (hit)
            {
                Debug.Log("rc " + hit.collider.gameObject.name);
                miniEditor.OpenDirectionPopup(hit.collider.gameObject.GetComponent<Actor>());
            }
            else
            {
                Debug.Log("ERROR BORRANDO ACTOR");
            }
        }
    }

    public void RemoveCoordinate()
    {       
        if (IsOnLimits())
        {
            RaycastHit2D hit = Physics2D.CircleCast(miniEditor.grid.curWorldPosition, 4f, Vector3.down, 4f, (int)coordinatesMask);
            if (hit)
            {
                Game.Instance.level.layerCoords.RemoveTile(hit.collider.gameObject.GetComponent<Coordinate>());
            }
            else
            {
                Debug.Log("ERROR BORRANDO COORDINATE");
            }
        }
    }

    public void PutCoordinate()
    {
        // An empty coordinate string blocks placement, so EnableDrawCoords must have supplied
        // text.
        if (IsOnLimits() && currentStringCoord!=String.Empty)
        {
            Game.Instance.level.layerCoords.PutTile(miniEditor.grid.curWorldPosition, currentStringCoord, currentIdCoord);
            // Resets the mode, so later left clicks place nothing until a coordinate mode is
            // enabled again.
            typeDraw = -1;
        }
    }

    public void RemoveActor()
    {        
        if (IsOnLimits())
        {
            RaycastHit2D hit = Physics2D.CircleCast(miniEditor.grid.curWorldPosition, 4f, Vector3.down, 4f, (int)actorsLayerMask);
            if (hit)
            {    
                // Calls PoolManager.GetRemoveActor at the raw, unsnapped mouse position shifted 8
                // units down. It then removes the hit actor through the layer, which also destroys
                // it.
                PoolManager.Instance.GetRemoveActor(miniEditor.grid.curMouseWorldPosition + Vector2.down*8f);
                Game.Instance.level.layerActor.RemoveTile(hit.collider.gameObject);
            }
            else
            {
                Debug.Log("ERROR BORRANDO ACTOR");
            }
        }
    }

    public void PutActor()
    {     
        if (IsOnLimits())
        {
            // Actors go 4 units below the cell center, the same offset as the grid marker, with a
            // fixed UP direction and the editor flag set.
            Game.Instance.level.layerActor.PutTile(miniEditor.grid.curWorldPosition + Vector2.down*4f, miniEditor.grid.curArrayPosition, currentIdActor, DIRECTION.UP, true);
        }
    }

    public void PutTile()
    {
        if (IsOnLimits())
        {
            // Writes at the array index derived by Grid, where x is the row and y the column.
            Game.Instance.level.layerSolid.PutTile(miniEditor.grid.curWorldPosition, miniEditor.grid.curArrayPosition, currentIdSprite);
        }
    }

    public void RemoveTile()
    {      
        if (IsOnLimits())
        {
            // Tiles use a smaller circle, radius 2 swept 2 units, than the actor casts.
            RaycastHit2D hit = Physics2D.CircleCast(miniEditor.grid.curWorldPosition, 2f, Vector3.down, 2f, (int)groundLayerMask);
            if (hit)
            {
                // The layer only resets the array entry to -1; the tile's GameObject is returned
                // to the pool on the next line.
                Game.Instance.level.layerSolid.RemoveTile(miniEditor.grid.curArrayPosition, currentIdSprite);
                PoolManager.Instance.ReturnToPool(hit.collider.gameObject);
            }
            else
            {
                Debug.Log("ERROR BORRANDO TILE");
            }
        }        
    }

    bool IsOnLimits()
    {
        // Example: grid coordinate (7, -7) fails because y must be greater than -7, while (7, -6)
        // passes.
        return miniEditor.grid.curGridCoord.y > limitYButtom && miniEditor.grid.curGridCoord.y < limitYTop && miniEditor.grid.curGridCoord.x > limitXLeft && miniEditor.grid.curGridCoord.x < limitXRight;
    }
}
