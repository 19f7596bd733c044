/*
 * Options screen. Do maps setting ids to actions: 0 goes fullscreen, 1 and 2 switch to "en" or
 * "es", save the choice and refresh the labels, and 3 to 5 set the pixel scale to 2, 4 or 8. Any
 * other id does nothing. UpdateLanguageUI refreshes each localized text and copies its lowercased
 * value into the coordinate with the same index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionsScreen : MonoBehaviour
{
    public Camera _camera;
    public LocalizedText[] localizedtexts;
    void Start()
    {
        UpdateLanguageUI();
    }

    public void UpdateLanguageUI()
    {
        for (int i = 0; i < localizedtexts.Length; i++)
        {
            localizedtexts[i].UpdateValue();
            // Coordinates are matched by index, so there must be at least as many as localized
            // texts.
            Game.Instance.level.layerCoords.coordinates[i].UpdateValue(localizedtexts[i].GetCurrentValue().ToLower());
        }   
    }

    public void Do(int id) 
    {
        switch (id)
        {
            case 0:

                PixelCamera.Instance.SetFullscreen();
                break;
            case 1:
                I18N.Instance.LoadLocalizedText("en");
                DataManager.Instance.SaveNewLanguage("en");
                // Labels refresh right after the load, so menu options show the new language at
                // once.
                UpdateLanguageUI();
                break;
            case 2:
                I18N.Instance.LoadLocalizedText("es");
                DataManager.Instance.SaveNewLanguage("es");
                UpdateLanguageUI();
                break;
            case 3:
                PixelCamera.Instance.SetxX(2);
                break;
            case 4:
                PixelCamera.Instance.SetxX(4);
                break;
            case 5:
                PixelCamera.Instance.SetxX(8);
                break;

        }
    }
}
