/*
 * Dialog box view: Show fills the portrait and title sprites, makes the box visible and hides the
 * next-page marker. NextDialog reveals that marker once a line is done, and Hide turns the box
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContainerDialog : MonoBehaviour
{
    public SpriteRenderer portrait;
    public SpriteRenderer title;
    public GameObject nextDialog;

    #region Publics

    public void Show(Sprite portraitSprite, Sprite titleSprite)
    {
        portrait.sprite = portraitSprite;
        title.sprite = titleSprite;
        gameObject.SetActive(true);
        nextDialog.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void NextDialog()
    {
        nextDialog.SetActive(true);
    }

    #endregion
}
