/*
 * Popup base for editor windows; while open it records itself on the MiniEditor singleton, and it
 * clears that record on close.
 */
using UnityEngine;

public class EditorPopup : Popup {
	public EditorPopup() {
	}
	public override void Open(OnClosePopup _callback) {
		MiniEditor.Instance.popupIsOpen = true;
		MiniEditor.Instance.currentPopup = this;
		base.Open(_callback);
	}
	public override void Close() {
		MiniEditor.Instance.popupIsOpen = false;
		MiniEditor.Instance.currentPopup = null;
		base.Close();
	}
}
