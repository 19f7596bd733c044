/*
 * Keeps progress and settings in fields and mirrors them to PlayerPrefs: three save slots, each
 * with a new-game flag and a highest level, plus a death count, a display scale, a language and a
 * story flag. Awake calls InitializeData, which resets the fields to defaults. It then either
 * reads every key back when "first_time" is 1, or on a first run loads the default language and
 * writes every default key. Each setter changes a field and its key together. Loading text goes
 * through I18N.Instance, which must exist before this Awake.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

	public static DataManager Instance;

	public bool isFirstTime;

	public bool showStoryFirstTime;

	public int numDies;
	/// <summary>
	/// Slot index 0 to 2 used by GetMaxLevelAchieve() and SetMaxLevel(int val); defaults to 0.
	/// </summary>
	public int currentSlot;

	public bool[] isNewSlot = new bool[3];
	public int[] maxLevelSlot = new int[3];

	public int defaultScale = 4;
	public int xXScale;

	public string defaultLanguage = "en";

	void Awake(){
		Instance = this;
		DontDestroyOnLoad (gameObject);

		InitializeData ();
	}

	public void Reset()
	{
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}

	public int GetMaxLevelAchieve(){
		return maxLevelSlot [currentSlot];
	}

	private void CheckVersion(){

		if(PlayerPrefs.HasKey("version") == true){

			int version = PlayerPrefs.GetInt("version");

			if (version < Constants.VERSION) {

				PlayerPrefs.DeleteAll();
			}

		}else{
			PlayerPrefs.SetInt("version", Constants.VERSION);
			InitializeData();
		}
	}

	private void InitializeData(){

		xXScale = defaultScale;

		// Defaults come first, so a stored "first_time" other than 1 leaves them in memory without
		// loading or writing anything.
		for (int i = 0; i < 3; i++) {
			isNewSlot[i] = true;
			maxLevelSlot[i] = 0;
		}

		if (PlayerPrefs.HasKey ("first_time") == true) {

			// Load data save

			if(PlayerPrefs.GetInt("first_time") == 1){

				showStoryFirstTime = (PlayerPrefs.GetInt("story") == 0) ? false : true;

				if(PlayerPrefs.HasKey("up_language"))
				{
					I18N.Instance.LoadLocalizedText(PlayerPrefs.GetString("up_language"));
				}else{
					// Saved data without a language key loads "es", not defaultLanguage.
					I18N.Instance.LoadLocalizedText("es");
				}

				isFirstTime = false;
				xXScale = PlayerPrefs.GetInt("scale");
				for(int i=0; i< 3; i++){
					// Slot keys are "ns" or "ml" plus the index, so slot 2's highest level is read
					// from "ml2".
					isNewSlot[i] = (PlayerPrefs.GetInt("ns"+i) == 1) ? true : false;
					maxLevelSlot[i] = PlayerPrefs.GetInt("ml"+i);
				}
				numDies = PlayerPrefs.GetInt("nd");

			}
		} else {

			I18N.Instance.LoadLocalizedText(defaultLanguage);
			PlayerPrefs.SetString("up_language", defaultLanguage);


			isFirstTime = true;

			showStoryFirstTime = false;
			PlayerPrefs.SetInt("first_time", 1);
			PlayerPrefs.SetInt("story", 0);

			xXScale = defaultScale;
			PlayerPrefs.SetInt("scale", xXScale);
			for(int i=0; i<3; i++)
			{
				// Writing these keys, with "first_time" set to 1, makes the next start take the
				// load branch.
				PlayerPrefs.SetInt("ns"+i, isNewSlot[i] ? 1: 0);
				PlayerPrefs.SetInt("ml"+i, maxLevelSlot[i]);
			}

			numDies = 0;
			PlayerPrefs.SetInt("nd", numDies);

		}
	}

	public void SaveNewLanguage(string language)
	{
		PlayerPrefs.SetString ("up_language", language);
	}

	public void AddOneDie()
	{
		numDies++;
		PlayerPrefs.SetInt("nd", numDies);
	}

	public bool IsNewSlot(int idSlot)
	{
		return isNewSlot[idSlot];
	}

	public int GetMaxLevelAchieve(int idSlot){
		return maxLevelSlot [idSlot];
	}

	public void SetShowStoy( bool val)
	{
		// Writes only the key; showStoryFirstTime keeps its value until InitializeData reads
		// "story" on the next start.
		PlayerPrefs.SetInt("story", val ? 1 : 0);
	}

	public void SetNewGame(int idSlot, bool val)
	{
		isNewSlot[idSlot] = val;
		PlayerPrefs.SetInt("ns"+idSlot, isNewSlot[idSlot] ? 1: 0);
	}

	public void SetMaxLevel(int idSlot, int val)
	{
		maxLevelSlot[idSlot] = val;
		PlayerPrefs.SetInt("ml"+idSlot,maxLevelSlot[idSlot] );

	}

	public void SetMaxLevel(int val)
	{
		maxLevelSlot[currentSlot] = val;
		PlayerPrefs.SetInt("ml"+currentSlot,maxLevelSlot[currentSlot] );
	}


	
	public void SetxXScale(int _scale){
		xXScale = _scale;
		PlayerPrefs.SetInt ("scale", xXScale);
	}

}
