/*
 * Edits a Movible's travel distance and movement direction. Open copies the current values into
 * the input field and a pending direction, and the direction buttons change only that pending
 * value. Apply writes both back through SetData and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoviblePopup : EditorPopup {
  Movible movible;
  public InputField distanceTxt;

  int directionMovement = 1;

  public void Open(Movible _movible, OnClosePopup _callback) {
    base.Open(_callback);
    movible = _movible;
    distanceTxt.text = _movible.numPixels.ToString();
    directionMovement = _movible.directionMovement;
  }

  public void OnClickExit() {
    Close();
  }

  public void OnClickDirectionMovement(int _dir) {
    directionMovement = _dir;
  }

  public void OnClickApply() {
    // Empty or non-numeric text keeps the current distance.
    float distance;
    if (!float.TryParse(distanceTxt.text, out distance)) distance = movible.numPixels;
    movible.SetData(distance, directionMovement, 1);
    Close();
  }
}
