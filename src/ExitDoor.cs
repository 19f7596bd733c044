/*
 * Reaching this door moves play on to the next planet through the shared Game instance.
 */
using UnityEngine;

public class ExitDoor : Door
{

    public override void OnArrive()
    {
        Game.Instance.GoNextLevelScene();   

    }
}
