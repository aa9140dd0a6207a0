/*
 * On Start, sets the sibling TextMeshPro to the localized value of key, keeping authored text if
 * the lookup returns empty.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshPro : MonoBehaviour
{
    public string key;
    private void Start()
    {
        TextMeshPro text = GetComponent<TextMeshPro>();
        string value = Singleton<LocalizationManager>.Instance.GetLocalizedValue(key);
        if (!value.Equals(string.Empty))
        {
            text.text = value;
        }
    }
}
