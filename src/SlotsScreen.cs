/*
 * On start, clears the game's test flag and fills each save slot from the DataManager entry with
 * the same index.
 */
using UnityEngine;

public class SlotsScreen : MonoBehaviour
{

    public SaveSlot[] slotsSave;

    void Start()
    {
        Game.Instance.isGameTest = false;

        Initialize();
    }

    public void Initialize()
    {
        for (int i = 0; i < slotsSave.Length; i++)
        {
            slotsSave[i].Initialize(DataManager.Instance.IsNewSlot(i), DataManager.Instance.GetMaxLevelAchieve(i)); ;
        }
    }
}
