using UnityEngine;
using UnityEngine.UI;

public class GenericMissilePopup : EditorPopup {

    public Toggle shotSpawn_toogle;
    private MissilBase missilBase;
    public InputField freq_input;
    public GenericMissilePopup()
    {
    }

    /// <summary>
    /// Hides the base Open(callback) overload; call this one so the fields are filled.
    /// </summary>
    public  void Open(MissilBase _missile, OnClosePopup _callback)
    {
        base.Open(_callback);

        missilBase = _missile;

        // The toggle reflects whether the missile has a spawn position.
        shotSpawn_toogle.isOn = (_missile.spawnPosition != null) ? true : false;
        freq_input.text = _missile.timeToShot.ToString();
    }

    public void OnClickExit()
    {
        Close();
    }

    public void OnClickApply()
    {
        // float.Parse throws on empty or non-numeric text, and then the popup stays open.
        missilBase.SetData(float.Parse(freq_input.text), shotSpawn_toogle.isOn);

        Close();
    }
	
}
