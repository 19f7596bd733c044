/*
 * Door for one save slot. Initialize shows new-game or load-game text and the name of the slot's
 * highest planet. Arriving selects the slot, stores its level and loads that planet's scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveSlot : Door
{
    public Text statusTxt;
    public Text exitNumTxt;

    public int idSlot = 0;

    Coordinate coordinate;

    bool isNew;
    int maxLevel;

    private void Awake()
    {
        coordinate = GetComponent<Coordinate>();
    }

    public override void OnArrive()
    {
        Game.Instance.idPlanet = maxLevel;

        if (isNew)
        {
            // A new slot is marked as no longer new before the scene loads.
            DataManager.Instance.SetNewGame(idSlot, false);
        }

        DataManager.Instance.currentSlot = idSlot;
        DataManager.Instance.SetMaxLevel(idSlot, maxLevel);

        Game.Instance.LoadPlanetScene(Game.Instance.idPlanet);
    }

    public void Initialize(bool _isNew, int _level = 0)
    {
        isNew = _isNew;
        maxLevel = _level;

        if (isNew)
        {
            statusTxt.text = I18N.Instance.GetString("newgame");
            exitNumTxt.gameObject.SetActive(false);
        }
        else
        {
            statusTxt.text = I18N.Instance.GetString("loadgame");
            exitNumTxt.gameObject.SetActive(true);
            // _level indexes planetList directly, so it must be a valid planet index.
            exitNumTxt.text = Game.Instance.planetList.planets[_level].planetName;

        }
    }
}
