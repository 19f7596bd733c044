using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After 2 seconds, first-time players go to language choice, and everyone else goes to the menu.
/// </summary>
public class Logo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ChangeToIntro());
    }

    IEnumerator ChangeToIntro() 
    {

        yield return new WaitForSeconds(2f);

        if (!DataManager.Instance.showStoryFirstTime)
        {
            //logica para lanzar la escena de lenguaje cuando no se conoce
            SceneMan.Instance.GoToScene("01_2_language");
        }
        else
        {

            SceneMan.Instance.GoToScene("03_main_menu");

        }
    }
}
