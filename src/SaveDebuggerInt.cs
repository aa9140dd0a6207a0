/*
 * Integer row for the save debugger; non-numeric or empty text makes int.Parse throw on read.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerInt : SaveDebuggerVariable
{
    public InputField input;
    public override void SetIntValue(int value)
    {
        input.text = value.ToString();
    }

    public override int GetIntValue()
    {
        return int.Parse(input.text);
    }
}
