/*
 * Spawns named prefabs through TrashMan and records each spawned object so they can later be
 * despawned together. Every Get method spawns one prefab name, at the given position or at the
 * origin, adds the result to objects and returns it. ReturnToPool despawns a single object and
 * removes it from the list. ReturnAll despawns everything recorded and empties the list; SceneMan
 * calls it while activating the next scene. Awake sets the static Instance, keeps the object
 * across scene loads and starts with an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {

	public static PoolManager Instance;
	public GameObject consoleCoordsUIprefab;
	/// <summary>
	/// Everything handed out by the Get methods and not yet returned through ReturnToPool or
	/// ReturnAll.
	/// </summary>
	public List<GameObject> objects;

	void Awake(){
		Instance = this;
		DontDestroyOnLoad (gameObject);

		objects = new List<GameObject> ();
	}

	public void ReturnToPool(GameObject go){
		// List.Remove drops only the first match and does nothing if the object is absent, but the
		// despawn still happens.
		objects.Remove (go);
		TrashMan.despawn (go);
	}

	public void ReturnAll(){
		// Despawns by index first and clears once at the end, so no entry is skipped by removal
		// during the loop.
		for (int i=0; i< objects.Count; i++ ) {
			TrashMan.despawn(objects[i]);
		}
		objects.Clear ();
	}

	public GameObject GetBulletExplosion(Vector3 position){
		GameObject go = TrashMan.spawn ("bullet_explosion", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetLaser(Vector3 position){
		GameObject go = TrashMan.spawn ("laser", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetBullet(Vector3 position){
		GameObject go = TrashMan.spawn ("bullet", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetOnShot(Vector3 position){
		GameObject go = TrashMan.spawn ("onShot", position, new Quaternion ());
		objects.Add (go);
		return go;
	}


	public GameObject GetExplosionWidow(Vector3 position){
		GameObject go = TrashMan.spawn ("explowidow", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetSmocke(Vector3 position){
		GameObject go = TrashMan.spawn ("smoke", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetExplosion(Vector3 position){
		GameObject go = TrashMan.spawn ("explosion", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetPortal(Vector3 position){
		GameObject go = TrashMan.spawn ("portal", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetParticlesTransmit(Vector3 position)
	{
		GameObject go = TrashMan.spawn ("particles_transmit", position, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetSFX()
	{
		// Spawned at the origin; AudioManager sets the clip, loop and volume afterwards, and the
		// object stays listed until returned.
		GameObject go = TrashMan.spawn ("sfxGO", new Vector3(), new Quaternion ());
		objects.Add (go);
		return go;
	}
	
	/// <summary>
	/// Same prefab as the parameterless overload below, which spawns at the origin.
	/// </summary>
	public GameObject GetTileBase(Vector3 position){
		GameObject spr = TrashMan.spawn ("tile_base", position, new Quaternion ());
		objects.Add (spr);
		return spr;
	}

	public GameObject GetTileBase()
	{
		GameObject spr = TrashMan.spawn ("tile_base", new Vector3(), new Quaternion ());
		objects.Add (spr);
		return spr;
	}

	public GameObject GetCoordinate(Vector3 pos){
		
		GameObject go = TrashMan.spawn ("coordinate", pos, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetRemoveActor(Vector3 pos){
		GameObject go = TrashMan.spawn ("kill_actor", pos, new Quaternion ());
		objects.Add (go);
		return go;
	}
	
	public GameObject GetCoordinateExitDoor(Vector3 pos)
	{
		GameObject go = TrashMan.spawn ("coordinateExitDoor", pos, new Quaternion ());
		objects.Add (go);
		return go;
	}

	public GameObject GetCoordinateUI()
	{
		GameObject consoleCoordsUI = TrashMan.spawn ("coordinateUI", new Vector3(), new Quaternion ());
		objects.Add (consoleCoordsUI);
		return consoleCoordsUI;
	}

	public GameObject GetCoordinateUIOver()
	{
		GameObject consoleCoordsUI = TrashMan.spawn ("coordinateUIOver", new Vector3(), new Quaternion ());
		objects.Add (consoleCoordsUI);
		return consoleCoordsUI;
	}

	public GameObject GetPlayer()
	{
		// Spawns at the origin; the overload below takes a position.
		GameObject playergo = TrashMan.spawn ("player", new Vector3(), new Quaternion ());
		objects.Add (playergo);
		return playergo;
	}

	public GameObject GetPlayer(Vector3 pos)
	{
		GameObject playergo = TrashMan.spawn ("player", pos, new Quaternion ());
		objects.Add (playergo);
		return playergo;
	}


}
