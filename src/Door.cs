/*
 * OnArrive loads the scene named by GoTo and does nothing when GoTo is null or empty.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public string GoTo = string.Empty;

    public virtual void OnArrive()
    {
        if (!string.IsNullOrEmpty(GoTo))
        {
            SceneMan.Instance.GoToScene(GoTo);
        }
    }
}
