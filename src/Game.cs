/*
 * Persistent game hub reached through the static Instance. It holds shared references (player,
 * level, coordinate console) and the current planet index, loads either the chosen planet or an
 * editor test level into the level, and routes scene changes. LoadPlanetScene and GoNextLevelScene
 * both record the highest planet reached. Both send the last planet index to the end scene instead
 * of the level scene. A player death reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{

    public Color[] palette;


    public static Game Instance;
    public CoordinateSystem coordinateSystem;
    public CommandsSystem commandsSystem;
    public Player player;
    public Level level;

    public bool isGameLevel;
    public bool isGameTest;
    public GroupTileset groupTileset;
    public ActorCollection actorCollection;
    public bool isEditor;

    public PlanetList planetList;
    public int idPlanet;
    public int currentGameLevel;
    int idEndLevel;

    private void Awake()
    {
        Instance = this;
        // Kept alive across scene loads, so scene scripts reach the same hub and the idPlanet they
        // set survives the change to "lvl_base".
        DontDestroyOnLoad(this.gameObject);
        // Index of the last planet: with 5 planets this is 4, and choosing it loads "end_scene"
        // rather than a level.
        idEndLevel = planetList.planets.Count - 1;

    }



    public void Transmit(Vector3 from, Coordinate to)
    {

        player.transmision.TransmitTo(from, to);
    }
    public void LoadLevelMap() 
    {

        Debug.Log("load 0 " + isGameLevel + "  " + isGameTest);
        if (!isGameTest)
        {

            Debug.Log("load 1");
            
            level.Initialize();
            level.LoadLevel(planetList.planets[idPlanet].planetName, false);
            // Records the loaded planet so GoNextLevelScene can step to the next index.
            currentGameLevel = idPlanet;
            player.ActivePower();
        }
        else 
        {
            
            level.Initialize();
            level.LoadLevel(TestEditorData.Instance.nameTestLevel, true);
            // -1 marks a test level, so GoNextLevelScene called from it targets planet 0.
            currentGameLevel = -1;
            player.ActivePower();
        }


    }

    public void LoadPlanetScene(int _idPlanet) 
    {
        idPlanet = _idPlanet;


        // The stored maximum only rises: replaying an earlier planet leaves it unchanged.
        if (idPlanet > DataManager.Instance.GetMaxLevelAchieve())
        {
            DataManager.Instance.SetMaxLevel(idPlanet);
        }

        if (idPlanet == idEndLevel)
            SceneMan.Instance.GoToScene("end_scene");
        else
            SceneMan.Instance.GoToScene("lvl_base");


    }

    public void GoNextLevelScene()
    {
        // Continuing from planet 3 of 5 gives idPlanet 4, which equals idEndLevel and loads the
        // end scene.
        idPlanet = currentGameLevel+1;

        // As in LoadPlanetScene, the stored maximum only rises.
        if (idPlanet > DataManager.Instance.GetMaxLevelAchieve())
        {
            DataManager.Instance.SetMaxLevel(idPlanet);
        }

        if (idPlanet == idEndLevel)
            SceneMan.Instance.GoToScene("end_scene");
        else
            SceneMan.Instance.GoToScene("lvl_base");
    }



    public void LoadNextLevel(string goTo)
    {
        if (isGameLevel)
        {


        }

    }




    public void ReloadLevel()
    {
        SceneMan.Instance.ReloadScene();
    }


    public void OnPlayerDie()
    {
        GameOver();
    }

    public void GameOver()
    {
        ReloadLevel();
    }


    public void DisableCoordinateSystem() 
    {
        coordinateSystem.gameObject.SetActive(false);

    }
    public void EnableCoordinateSystem()
    {
        coordinateSystem.gameObject.SetActive(true);
    }

}
