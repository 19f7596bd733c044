/*
 * Deactivates this GameObject, or hands it back to the shared PoolManager.
 */
using UnityEngine;

public class AnimationUtil : MonoBehaviour {

	public void HideOnComplete() {
		this.gameObject.SetActive (false);
	}

	public void ReturnToPool() {
		PoolManager.Instance.ReturnToPool (this.gameObject);
	}


}
