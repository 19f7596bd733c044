/*
 * Menu coordinate that, after the base arrival handling, asks OptionsScreen to apply the setting
 * numbered idSetting.
 */
using UnityEngine;

public class OptionCoord : Coordinate
{
     public int idSetting;

    public OptionsScreen optionsScreen;
    public override void OnCompleteArrive()
    {
        base.OnCompleteArrive();

        optionsScreen.Do(idSetting);
    }
}
