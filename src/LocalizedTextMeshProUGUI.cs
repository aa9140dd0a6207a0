/*
 * On Start, sets the sibling TextMeshProUGUI to the localized value of key, keeping authored text
 * if the lookup returns empty.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshProUGUI : MonoBehaviour
{
    public string key;
    private void Start()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        string value = Singleton<LocalizationManager>.Instance.GetLocalizedValue(key);
        if (!value.Equals(string.Empty))
        {
            text.text = value;
        }
    }
}
