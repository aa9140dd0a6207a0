/*
 * Bool row for the save debugger, mapping the value to a Toggle's isOn state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerBool : SaveDebuggerVariable
{
    public Toggle toggle;
    public override void SetBoolValue(bool value)
    {
        toggle.isOn = value;
    }

    public override bool GetBoolValue()
    {
        return toggle.isOn;
    }
}
