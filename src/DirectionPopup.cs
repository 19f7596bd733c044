/*
 * Popup that rotates an actor to the chosen direction and closes; Open must set the actor before
 * any direction button is pressed.
 */
using UnityEngine;

public class DirectionPopup : EditorPopup
{

    public int direction = 0;

    Actor actor; 

    public void OnClickExit()
    {
        Close();
    }

    public void OnDirectionBtn(int dir)
    {
        direction = dir;
        actor.Rotate((DIRECTION)dir);
        Close();
    }

    public void Open(Actor _actor, OnClosePopup _callback)
    {
        Open(_callback);
        actor = _actor;
    }

}
