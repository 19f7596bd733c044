/*
 * Animation event handler that lets SceneMan activate the scene it has been loading.
 */
using UnityEngine;

public class EndTransition : MonoBehaviour {

	public void OnEndAnimation(){
		SceneMan.Instance.GoToNextScene ();
	}
}
