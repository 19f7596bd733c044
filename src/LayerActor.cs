/*
 * Creates and tracks the actor objects of a level, both when the editor places them and when a
 * level file is loaded. Initialize must run first, since it sets the parent container, the Level
 * reference and an empty actors list. The public PutTile overloads forward to creation methods
 * that instantiate the prefab from Game.Instance.actorCollection by actor id. These methods set
 * the actor's id, base position and direction, apply any missile or movable settings, and add the
 * object to the actors list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerActor : MonoBehaviour
{
    public List<GameObject> actors;

    Level level;
    GameObject container;

    public void Initialize(GameObject _container)
    {
        container = _container;
        level = GetComponent<Level>();
        actors = new List<GameObject>();
    }

    //se llama desde el drawTile
    public void PutTile(Vector3 worldPos, IntVector2 index, int idActor, DIRECTION direction, bool isEditor)
    {
        CreateActor(worldPos, idActor, direction, isEditor);
    }

    public void PutTileMissile(Vector3 worldPos, int idActor, DIRECTION direction, float f, bool spwn, bool isEditor)
    {
        CreateMissileActor(worldPos, idActor, direction, f, spwn, isEditor);
    }

    public void PutTileMovible(Vector3 worldPos, int idActor, DIRECTION direction, int np, int md, int fa, bool isEditor)
    {
        CreateMovibleActor(worldPos, idActor, direction, np, md, fa, isEditor);
    }

    public void PutTile(Vector3 worldPos, int idActor, DIRECTION direction, bool isEditor)
    {
        CreateActor(worldPos, idActor, direction, isEditor);
    }

    void CreateMissileActor(Vector3 pos, int idActor, DIRECTION direction, float f, bool spwn, bool isEditor)
    {
        // The actor id is used directly as the prefab index, so it must be within the collection's
        // range.
        GameObject go = GameObject.Instantiate(Game.Instance.actorCollection.prefabs[idActor]);
        go.GetComponent<Actor>().idActor = idActor;
        go.GetComponent<Actor>().basePos = pos;
        go.GetComponent<Actor>().Rotate(direction);
        // Missile settings are applied before the object is parented and positioned; Initialize
        // runs last, after the position is set.
        go.GetComponent<MissilBase>().SetData(f, spwn);
        go.transform.parent = container.transform;
        go.transform.position = pos;

        go.GetComponent<Actor>().Initialize(isEditor);
        actors.Add(go);
    }

    void CreateMovibleActor(Vector3 pos, int idActor, DIRECTION direction, int numpix, int directionMovement, int factor, bool isEditor)
    {
        GameObject go = GameObject.Instantiate(Game.Instance.actorCollection.prefabs[idActor]);
        go.GetComponent<Actor>().idActor = idActor;
        go.GetComponent<Actor>().basePos = pos;
        go.GetComponent<Actor>().Rotate(direction);
        go.GetComponent<Movible>().SetData(numpix, directionMovement, factor);
        go.transform.parent = container.transform;
        go.transform.position = pos;

        go.GetComponent<Actor>().Initialize(isEditor);
        actors.Add(go);
    }

    void CreateActor(Vector3 pos, int idActor, DIRECTION direction, bool isEditor)
    {
        // The player takes a separate path from every other actor.
        if (idActor == (int)TypeActors.PLAYER)
        {
            if (isEditor)
            {
                // In the editor the player is instantiated without a container parent, rotation or
                // Initialize call, but it still goes into the actors list so it can be removed.
                GameObject player = GameObject.Instantiate(Game.Instance.actorCollection.prefabs[idActor]);
                player.transform.position = pos;
                player.GetComponent<Actor>().basePos = pos;
                player.GetComponent<Actor>().idActor = idActor;
                actors.Add(player);
            }
            else
            {
                // In play the player comes from the pool and is stored on Game.Instance rather
                // than in the actors list.
                GameObject player =PoolManager.Instance.GetPlayer(pos);
                Game.Instance.player = player.GetComponent<Player>();
                Game.Instance.player.Initialize();
            }            
        }
        else
        {
            GameObject actor = GameObject.Instantiate(Game.Instance.actorCollection.prefabs[idActor]);
            Actor actorView = actor.GetComponent<Actor>();
            actorView.idActor = idActor;

            actorView.transform.parent = container.transform;
            // Only the transform is shifted right by the prefab's offsetx; basePos keeps the
            // unshifted position.
            actorView.transform.position = pos + Vector3.right*actorView.offsetx;
            actorView.GetComponent<Actor>().basePos = pos;
            actorView.GetComponent<Actor>().Rotate(direction);
            actorView.GetComponent<Actor>().Initialize(isEditor);
            actors.Add(actor);
        }        
    }

    public void RemoveTile(GameObject actor)
    {
        // Removes the object from the list before destroying it, so the list never keeps a
        // destroyed entry.
        actors.Remove(actor);
        GameObject.Destroy(actor);
    }
}
