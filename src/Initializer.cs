/*
 * On Awake, hands this scene's Level, and for a preload also its Player, to the Game singleton,
 * choosing the first set flag among isEditor, isPreloadLevel and isGameLevel. The preload and
 * game-level paths also initialise the coordinate system from the level's layerCoords. The
 * game-level path then activates the coordinate system and gives its UserInput focus.
 */
using UnityEngine;

public class Initializer : MonoBehaviour
{
	public Player player;
	public Level level;

	public bool isPreloadLevel;
	public bool isGameLevel;
	public bool isEditor;

	public bool playerWithPower = false;

	public bool unlockNext = true;

	void Awake()
	{

		if(isEditor)
		{
			Game.Instance.level = level;
			Game.Instance.level.Initialize();
		}else if(isPreloadLevel){
			// A preload scene without a Player does nothing at all.
			if(player!=null)
			{
				Game.Instance.player = this.player;
			
				if(!playerWithPower){ Game.Instance.player.DeactivePower(); }
				else{ Game.Instance.player.ActivePower(); }
				

				Game.Instance.level = this.level;
				Game.Instance.level.InitializePreload();
				Game.Instance.coordinateSystem.Initialize(this.level.layerCoords,this.unlockNext);
			}
		}else if(isGameLevel)
		{Debug.Log ("isgamelevel");
			Game.Instance.level = level;
			Game.Instance.LoadLevelMap();
			Game.Instance.coordinateSystem.Initialize(this.level.layerCoords,this.unlockNext);
		
			Game.Instance.coordinateSystem.gameObject.SetActive(true);
			Game.Instance.coordinateSystem.gameObject.GetComponent<UserInput>().SetFocus();
		}
	}

}
