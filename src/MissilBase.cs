/*
 * Shooter base holding the spawn point, the fire interval and whether to fire on spawn; SetData
 * overwrites the latter two.
 */
using UnityEngine;

public class MissilBase : Actor
{
    public Transform spawnPosition;
    public float timeToShot = 5;
    public bool shotOnSpawn = true;

    public void SetData(float _timeToShot, bool _shotOnSpawn)
    {
        timeToShot = _timeToShot;
        shotOnSpawn = _shotOnSpawn;
    }
}
