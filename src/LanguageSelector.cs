/*
 * Language button handler: it loads the chosen language's strings, saves the choice and plays a
 * click sound. A coroutine then waits 0.5 s before it loads the intro scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
    public void OnClickLanguageBtn(string language)
    {
        I18N.Instance.LoadLocalizedText(language);
        DataManager.Instance.SaveNewLanguage(language);
        AudioManager.Instance.PlaySFX(3);
        StartCoroutine(WaitToExit());
         
    }

    IEnumerator WaitToExit()
    {
        yield return new WaitForSeconds(0.5f);
        SceneMan.Instance.GoToScene("02_intro");
    }
}
