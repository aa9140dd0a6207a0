/*
 * Float row for the save debugger, round-tripping through InputField text; non-numeric text makes
 * float.Parse throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerFloat : SaveDebuggerVariable
{
    public InputField input;
    public override void SetFloatValue(float value)
    {
        input.text = value.ToString();
    }

    public override float GetFloatValue()
    {
        return float.Parse(input.text);
    }
}
