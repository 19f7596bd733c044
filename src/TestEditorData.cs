/*
 * Holds a level string to test and its name across scene loads; each Awake overwrites the static
 * Instance.
 */
using UnityEngine;

public class TestEditorData : MonoBehaviour {

	public static TestEditorData Instance;

	public string testLevel;

    public string nameTestLevel;


	void Awake() {
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void SetLevelTest(string _testLevel) {
		testLevel = _testLevel;
	}

	public void ClearLevelTest() {
		testLevel = string.Empty;
	}



}
