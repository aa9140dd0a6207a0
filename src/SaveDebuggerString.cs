/*
 * String row for the save debugger, passing the InputField text straight to and from the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerString : SaveDebuggerVariable
{
    public InputField input;

    public override void SetStringValue(string value)
    {
        input.text = value;
    }

    public override string GetStringValue()
    {
        return input.text;
    }
}
