/*
 * ScriptableObject asset that hands out prefabs from its list by index.
 */
using UnityEngine;

using System.Collections.Generic;

public class ActorCollection : ScriptableObject
{

    public List<GameObject> prefabs;

    public GameObject GetHazardById(int id)
    {
        return prefabs[id];
    }

}
