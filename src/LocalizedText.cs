/*
 * Shows the I18N translation of key in the sibling Text component; Start renders the initial key,
 * and SetValue swaps the key and re-renders.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    private Text text;

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        UpdateValue();
	}

    public void UpdateValue(){
        // Fetched again on each call so it works even when called before Start.
        text = GetComponent<Text>();
        text.text = I18N.Instance.GetString(key);
    }

    public string GetCurrentValue()
    {
        // Before Start or UpdateValue has run, text is unset and this throws.
        return text.text;
    }

    public void SetValue(string t)
    {
        text = GetComponent<Text>();
        key = t;
        UpdateValue();
    }
}
