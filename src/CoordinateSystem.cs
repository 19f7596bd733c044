/*
 * Persistent controller that matches console input against one layer's coordinates. Initialize
 * resets and focuses the UserInput component, initializes every coordinate and can unlock the next
 * portal. Check returns the coordinate to travel to, and UnlockNextPortal activates coordinates
 * one by one in list order, with currentPortal tracking how far that has gone.
 */
using UnityEngine;

public class CoordinateSystem : MonoBehaviour
{
    public LayerCoords layerCoords;
    int currentPortal = -1;
    public Vector3 prevPos;

    private void Awake()
    {
        Debug.Log("start coordinate system awake");
        DontDestroyOnLoad(gameObject);
        gameObject.SetActive(false);
    }

    private void Start()
    {
        currentPortal = -1;
    }

    public void Initialize(LayerCoords _layerCoords, bool unlockNext)
    {
        GetComponent<UserInput>().Reset();
        GetComponent<UserInput>().SetFocus();

        // With an empty list the call only logs, keeping the previous layerCoords and
        // currentPortal.
        if (_layerCoords.coordinates.Count > 0)
        {
            currentPortal = -1;
            layerCoords = _layerCoords;
            for (int i = 0; i < layerCoords.coordinates.Count; i++)
            {
                layerCoords.coordinates[i].Initialize();
            }

            if (unlockNext)
                UnlockNextPortal();
        }
        else
        {
            Debug.Log("no hay coordenadas a donde ir");
        }
    }

    public Coordinate Check(string val)
    {
        prevPos = Game.Instance.player.transform.position;
        Coordinate coord = null;
        // Returns the first unused, active coordinate whose value equals val, or null. A match on
        // an inactive one makes its LevelSlot, if it has one, call CantExit, and the search goes
        // on.
        for (int i = 0; i < layerCoords.coordinates.Count; i++)
        {
            if (!layerCoords.coordinates[i].used)
            {
                if (layerCoords.coordinates[i].portalIsActive)
                {
                    if (layerCoords.coordinates[i].value == val)
                    {
                        coord = layerCoords.coordinates[i];
                        break;
                    }
                }
                else
                {
                    if (layerCoords.coordinates[i].value == val)
                    {
                        if (layerCoords.coordinates[i].GetComponent<LevelSlot>() != null)
                        {
                            layerCoords.coordinates[i].GetComponent<LevelSlot>().CantExit();
                        }
                    }
                }
            }
        }

        return coord;
    }

    public void UnlockNextPortal()
    {
        // Clamped to the last index: with 3 coordinates it goes from -1 to 0, 1, 2 and then stays
        // at 2.
        currentPortal = Mathf.Min(currentPortal + 1, layerCoords.coordinates.Count - 1);
        if (!layerCoords.coordinates[currentPortal].portalIsActive)
        {
            layerCoords.coordinates[currentPortal].ActivePortal();
        }
    }

    /// <summary>
    /// currentPortal is -1 until UnlockNextPortal runs, so that must come first.
    /// </summary>
    public string GetCurrentTargetText()
    {
        return layerCoords.coordinates[currentPortal].value;
    }
}
