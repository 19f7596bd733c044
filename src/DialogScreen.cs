/*
 * Gets the DialogueTrigger of the player and king objects in Start. AddEvents and RemoveEvents
 * attach and detach CheckResponse, whose body is empty, on EventManager.OnEnterConsole.
 */
using UnityEngine;

public class DialogScreen : MonoBehaviour
{
    public GameObject player;
    public GameObject king;
    DialogueTrigger playerDialog;
    DialogueTrigger kingDialog;

    void AddEvents()
    {
        EventManager.OnEnterConsole += CheckResponse;
    }

    void CheckResponse(string val)
    {
    }

    void RemoveEvents()
    {
        EventManager.OnEnterConsole -= CheckResponse;
    }



    private void Start()
    {
        playerDialog = player.GetComponent<DialogueTrigger>();
        kingDialog = king.GetComponent<DialogueTrigger>();
    }
}
