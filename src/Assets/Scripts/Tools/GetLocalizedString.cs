/*
 * Fills the Text component on the same GameObject with the string looked up for stringId at Start,
 * passing itself to the lookup; UpdateString later overwrites that text with a given value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class GetLocalizedString : MonoBehaviour {

    public LanguageManager._string stringId;

    private Text text;

    void Start() {
 
        // text stays null when there is no Text component, and both methods then log an error
        // instead of writing.
        text = GetComponent<Text>();
       
        if (text != null)
        {
            text.text = GameManager.instance.GetLocalizedString(stringId, this);
        }
        else
        {
            Debug.LogError("GetLocalizedString is attached to a non text object");
        }
	}

    public void UpdateString(string newLangVal)
    {

        if (text != null)
        {
            text.text = newLangVal;
        }
        else
        {
            Debug.LogError("GetLocalizedString is attached to a non text object");
        }
    }
 
}
