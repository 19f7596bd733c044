/*
 * Holds a level's identifiers and layers and prepares them in one of three ways. InitializePreload
 * only tells UserInput that a new scene began. Initialize also creates empty solid, actor and
 * coordinate layers, each a child GameObject paired with a component added to this object. The
 * load methods pass a level name to the LoadLevel component on the same object, with the second
 * argument true only for the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {
	
	public int idLevel = -1;
	public int idLevelUnlock = -1;
	public string levelName = string.Empty;
	public LayerSolid layerSolid;
	public LayerActor layerActor;
	public LayerCoords layerCoords;
	public bool isEditor;

	public int idTileset;

	
	private GameObject layerSolidGO;
	private GameObject layerActorsGO;
	private GameObject layerCoordsGO;

	public Text namePlanetTxt;

	public void InitializePreload()
	{
		Game.Instance.coordinateSystem.GetComponent<UserInput>().OnEnterNewScene();

	}

	public void Initialize()
	{

		Game.Instance.coordinateSystem.GetComponent<UserInput>().OnEnterNewScene();
		layerSolidGO = new GameObject ("solidLayer");
		layerSolidGO.transform.parent = this.transform;

		layerActorsGO = new GameObject ("actorLayer");
		layerActorsGO.transform.parent = this.transform;

		layerCoordsGO = new GameObject ("coordsLayer");
		layerCoordsGO.transform.parent = this.transform;

		// Calling Initialize twice leaves two of each layer component and two sets of child
		// objects.
		layerSolid = gameObject.AddComponent<LayerSolid> ();
		layerSolid.Initialize(layerSolidGO);

		layerActor = gameObject.AddComponent<LayerActor> ();
		layerActor.Initialize (layerActorsGO);

		layerCoords = gameObject.AddComponent<LayerCoords> ();
		layerCoords.Initialize (layerCoordsGO);
	}

	public void LoadLevel(string _levelname, bool isTest)
	{
		
		Debug.Log("load2");
		GetComponent<LoadLevel>().Load (_levelname, false, isTest);
		if(namePlanetTxt!= null)
		{
			namePlanetTxt.text = _levelname;
		}
	}
	public bool LoadLevelEditor()
	{
		return GetComponent<LoadLevel>().Load(levelName, true, false);
	}

	public Tileset GetCurrentTileSet()
	{
		// idTileset must be a valid index into Game.Instance.groupTileset.tilesets.
		return Game.Instance.groupTileset.tilesets[idTileset];
	}

}
