/*
 * Editor popup that collects a level name and records which button closed it. Open resets the
 * outcome and focuses the name field. GO and Load both require a non-empty name, copy it to
 * lvl_name and close with outcome 0 or 1, while Exit closes with -1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SettingsEditorPopup : EditorPopup {

	public InputField lvl_name_input;
	public InputField lvl_galaxy_input;

	public string lvl_name;

	public int idTileset;

	/// <summary>
	/// Outcome to read after closing: -1 for exit or not yet chosen, 0 after GO, 1 after Load.
	/// </summary>
	public int isCompleteSetting = -1;

	public override void Open (OnClosePopup _onClosePopup)  {
		
		base.Open (_onClosePopup);
		isCompleteSetting = -1;
		lvl_name_input.ActivateInputField ();
	}

	public void SetTileSet(int _idtileset) {
		idTileset = _idtileset;

	}

	public void OnClickExit() {
		isCompleteSetting = -1;
		Close ();
	}

	public void OnClickGO() {
		// An empty name leaves the popup open with the outcome unchanged.
		if (lvl_name_input.text == string.Empty) {
			return;	
		}

		lvl_name = lvl_name_input.text;

		isCompleteSetting = 0;
		Close ();
	}

	public void OnClickLoad() {
		if (lvl_name_input.text == string.Empty) {
			return;	
		}

		lvl_name = lvl_name_input.text;

		isCompleteSetting = 1;
		Close ();

	}

	/// <summary>
	/// Upper1 and Upper2 uppercase their input fields in place.
	/// </summary>
	public void Upper1()
	{
		lvl_name_input.text = lvl_name_input.text.ToUpper(); 
	}

	public void Upper2()
	{
		lvl_galaxy_input.text = lvl_galaxy_input.text.ToUpper(); 
	}

}
