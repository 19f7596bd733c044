/*
 * Popup that collects a text entry: Open stores a type number and a callback, and the confirm
 * button hands both back with the entered text before closing. An empty field makes confirm do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoordPopup : EditorPopup
{

    public InputField coord_input;

    public string coordString;
    public int type;

    public OnCloseCoordPopup onCloseCoordPopup;

    public void OnClickExit()
    {
        Close();
    }

    public void OnClickGO()
    {
        if (coord_input.text == string.Empty)
            return;

        coordString = coord_input.text;

        if (onCloseCoordPopup != null)
            onCloseCoordPopup(type, coordString);

        Close();
    }

    public void Open(int _type, OnCloseCoordPopup _callback)
    {
        // The base popup is opened with a null close callback; the entered text reaches the caller
        // through onCloseCoordPopup instead.
        Open((OnClosePopup)null);
        coordString = string.Empty;
        type = _type;
        onCloseCoordPopup = _callback;
        coord_input.ActivateInputField();
}
    public void Upper()
    {
        coord_input.text = coord_input.text.ToUpper();
    }
}
