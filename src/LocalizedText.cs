/*
 * On Start, sets the sibling Text to the localized value of key, keeping authored text if the
 * lookup returns empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    private void Start()
    {
        Text text = GetComponent<Text>();
        string value = Singleton<LocalizationManager>.Instance.GetLocalizedValue(key);
        if (!value.Equals(string.Empty))
        {
            text.text = value;
        }
    }
}
