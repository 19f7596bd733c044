/*
 * Sets up the main menu on load. It marks the story as already shown, refreshes the localized
 * labels and shows and focuses the coordinate console. It also displays the saved death count,
 * starts theme 0 and clears the test-level flag.
 */
using UnityEngine;

public class MainMenuScreen : MonoBehaviour
{
    public LocalizedText[] localizedtexts;
    public UnityEngine.UI.Text numDeaths;

    private void Start()
    {
        if (!DataManager.Instance.showStoryFirstTime)
        {
            
            // After the first visit, later launches go from the logo straight to this menu.
            DataManager.Instance.SetShowStoy(true);
        }
        UpdateLanguageUI();
        Game.Instance.coordinateSystem.gameObject.SetActive(true);
        Game.Instance.coordinateSystem.gameObject.GetComponent<UserInput>().SetFocus();
        numDeaths.text = DataManager.Instance.numDies.ToString();
        AudioManager.Instance.PlayTheme(0);

        // With this cleared, Game.LoadLevelMap loads planets rather than the editor test level.
        Game.Instance.isGameTest = false;
    }

    public void UpdateLanguageUI()
    {
        for (int i = 0; i < localizedtexts.Length; i++)
        {
            localizedtexts[i].UpdateValue();
            // Texts and coordinates are paired by index, so coordinates must have at least as many
            // entries as localizedtexts; each coordinate gets the lowercased label.
            Game.Instance.level.layerCoords.coordinates[i].UpdateValue(localizedtexts[i].GetCurrentValue().ToLower());
        }
    }
}
