/*
 * Edits a missile base's shot frequency and spawn option: Open fills the controls from the
 * missile, and Apply writes them back through SetData before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericMissilePopup : EditorPopup {

    public Toggle shotSpawn_toogle;
    private MissilBase missilBase;
    public InputField freq_input;
    public GenericMissilePopup()
    {
    }

    public  void Open(MissilBase _missile, OnClosePopup _callback)
    {
        // Goes through EditorPopup.Open, so the editor marks a popup as open.
        base.Open(_callback);

        missilBase = _missile;

        // The toggle is on exactly when the missile has a spawn position.
        shotSpawn_toogle.isOn = (_missile.spawnPosition != null) ? true : false;
        freq_input.text = _missile.timeToShot.ToString();
    }

    public void OnClickExit()
    {
        Close();
    }

    public void OnClickApply()
    {
        // Empty or non-numeric text keeps the current frequency.
        float freq;
        if (!float.TryParse(freq_input.text, out freq)) freq = missilBase.timeToShot;
        missilBase.SetData(freq, shotSpawn_toogle.isOn);

        Close();
    }
	
}
