/*
 * Base popup: Open shows the GameObject and stores a callback, and Close hides the GameObject and
 * invokes the callback when one was given.
 */
using UnityEngine;
public class Popup : MonoBehaviour {
    public OnClosePopup callback;

    public virtual void Open(OnClosePopup _callback) {
        this.gameObject.SetActive(true);
        callback = _callback;
    }

    public virtual void Close() {
        this.gameObject.SetActive(false);
        if (callback != null) {
            callback();
        }   
    }
}
