/*
 * Loads scenes asynchronously behind a transition. GoToScene spawns the transition prefab and
 * starts loading with activation held back. GoToNextScene, called by EndTransition when an
 * animation ends, lets the scene activate and despawns pooled objects. The changing flag drops
 * further requests until then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SceneMan : MonoBehaviour {

	public static SceneMan Instance;

	public string[] scenes;
	string currentScene;

	public GameObject prefabTransition;

	private AsyncOperation async;

	private bool changing;

	void Awake(){
		Instance = this;
		DontDestroyOnLoad (gameObject);

		changing = false;
	}

	public void GoToNextLevel()
	{

	}

	public void ReloadScene()
	{
		GoToScene (currentScene);
	}

	public void GoToScene(string scene){
		if (changing == true)
			return;
		
		changing = true;

		currentScene = scene;

		Instantiate(prefabTransition);
		StartCoroutine(LoadYourAsyncScene(currentScene));
	}

	IEnumerator LoadYourAsyncScene(string scene) {
		async = SceneManager.LoadSceneAsync (scene);
			
		async.allowSceneActivation = false;

		yield return async;
	}

	public void GoToNextScene(){

		// Needs an earlier GoToScene, since async is set only by LoadYourAsyncScene.
		async.allowSceneActivation = true;

		PoolManager.Instance.ReturnAll ();
		changing = false;
	}
}
