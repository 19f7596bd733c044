/*
 * Console command dispatcher that survives scene loads: Check maps an exact command string to a
 * scene change, a PixelCamera setting, a data reset or quitting. It returns true only for a
 * recognised command, so the caller can treat other input differently.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandsSystem : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "/MAP" or " /map" returns false and does nothing.
    /// </summary>
    public bool Check(string val)
    {
        bool found = false;

        switch (val)
        {
            case "/map":
                SceneMan.Instance.GoToScene("04_lvl_map");
                found = true;
                break;
            case "/menu":
                SceneMan.Instance.GoToScene("03_main_menu");
                found = true;
                break;
            case "/fullscreen":
                PixelCamera.Instance.SetFullscreen();
                found = true;
                break;
            // The number after x is passed to SetxX as the factor, so "/x4" calls SetxX(4).
            case "/x1":
                PixelCamera.Instance.SetxX(1);
                found = true;
                break;
            case "/x2":
                PixelCamera.Instance.SetxX(2);
                found = true;
                break;
            case "/x4":
                PixelCamera.Instance.SetxX(4);
                found = true;
                break;
            case "/x8":
                PixelCamera.Instance.SetxX(8);
                found = true;
                break;
            case "/reset":
                DataManager.Instance.Reset();
                found = true;
                break;
            case "/story":
                SceneMan.Instance.GoToScene("02_intro");
                found = true;
                break;
            case "/probeeditor":
                SceneMan.Instance.GoToScene("mini_editor");
                found = true;
                break;
            // Application.Quit has no effect in the Unity editor, but found is still set.
            case "/quit":
                Application.Quit();
                found = true;
                break;
        }

        return found;
    }
}
