using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Edits a Movible's travel distance and direction; changes apply only on Apply.
/// </summary>
public class MoviblePopup : EditorPopup {
  Movible movible;
  public InputField distanceTxt;

  int directionMovement = 1;

  public void Open(Movible _movible, OnClosePopup _callback) {
    base.Open(_callback);
    movible = _movible;
    distanceTxt.text = _movible.numPixels.ToString();
  }

  public void OnClickExit() {
    Close();
  }

  public void OnClickDirectionMovement(int _dir) {
    directionMovement = _dir;
  }

  public void OnClickApply() {
    // float.Parse throws on empty or non-numeric text, leaving the popup open and the actor
    // unchanged.
    movible.SetData(float.Parse(distanceTxt.text), directionMovement, 1);
    Close();
  }
}
