/*
 * Per-character speaker settings: Talk passes this character's name, colour and sprites, with the
 * line and callbacks, to the DialogueManager singleton.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public string nameChar;
    public Color color;
    public Sprite portraitSprite;
    public Sprite titleSprite;

    public void Talk(string sentence, float _speed = -1, OnCompleteDialog callback = null, OnPressContinue onpress = null, bool noHide = false)
    {
        DialogueManager.Instance.Talk(nameChar, sentence, color, portraitSprite, titleSprite, _speed, callback, onpress, noHide);
    }
}
