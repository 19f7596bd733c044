/*
 * Keeps a console input field focused, with the cursor hidden and locked. Enter submits non-empty
 * text, which is tried first as a coordinate to transmit the player to and then as a command. An
 * error sound plays when neither matches. Game over writes fixed text and disables the field until
 * Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UserInput : MonoBehaviour
{

    public InputField inputCoordinate;
    public Text placeHolder;

    bool isGameOver = false;
    int textLength;

    StringBuilder st = new StringBuilder();

    private void Awake()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        inputCoordinate.ActivateInputField();
    }

    public void OnEnterNewScene()
    {
    }

    public void OnGameOver()
    {
        isGameOver = true;
        inputCoordinate.text = "bb ERROR bb";
        inputCoordinate.interactable = false;
    }

    public void HideGameOverText()
    {
    }

    public void Reset()
    {
        isGameOver = false;
        ClearInput();
        inputCoordinate.interactable = true;
    }

    void Update()
    {
        // On an empty field, Enter only puts focus back into it.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (inputCoordinate.text != string.Empty)
            {
                InputCode(inputCoordinate.text);
                ClearPlaceHolder();
            }
            else
            {
                SetFocus();
            }
        }
    }

    public void SetFocus()
    {
        inputCoordinate.ActivateInputField();
    }

    /// <summary>
    /// Lowercases the text unless the game is over, plays a sound, and reports the index and
    /// upper-cased last character. Example: "Ab" becomes "ab" and reports 1 and 'B'. An empty field
    /// reports -1 and '0'.
    /// </summary>
    public void Lower()
    {
        if (!isGameOver)
            inputCoordinate.text = inputCoordinate.text.ToLower();

        AudioManager.Instance.PlaySFX(18, 19, 0.5f);

        textLength = inputCoordinate.text.Length;

        if (textLength > 0)
            EventManager.Instance.TriggerOnChangeConsole(inputCoordinate.text.Length - 1, inputCoordinate.text.Substring(textLength - 1, 1).ToUpper().ToCharArray()[0]);
        else
            EventManager.Instance.TriggerOnChangeConsole(-1, '0');
    }

    public void InputCode(string code)
    {
        // Input from a dead player is ignored, but the field is still cleared.
        if (!Game.Instance.player.isDie)
        {
            EventManager.Instance.TriggerOnEnterConsole(code);

            // Coordinates are checked before commands, so a code matching both transmits the
            // player.
            Coordinate coordinate = Game.Instance.coordinateSystem.Check(code);

            if (coordinate != null)
            {
                Game.Instance.Transmit(Game.Instance.coordinateSystem.prevPos, coordinate);
            }
            else if (!Game.Instance.commandsSystem.Check(code))
            {
                AudioManager.Instance.PlaySFX(21, 22, 1f);
            }
        }

        ClearInput();
    }

    void ClearPlaceHolder()
    {
        placeHolder.text = string.Empty;
    }

    void ClearInput()
    {
        inputCoordinate.text = string.Empty;
        inputCoordinate.ActivateInputField();
    }
}
