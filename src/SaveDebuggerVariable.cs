/*
 * Base component for each save debugger row: it holds the label and virtual get and set pairs for
 * int, float, bool and string. Subclasses override only their own type; the other setters do
 * nothing and the getters return 0, 0, true or empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveDebuggerVariable : MonoBehaviour
{
    public Text label;


    public void SetLabel(string newLabel)
    {
        label.text = newLabel;
    }

    public virtual void SetIntValue(int value)
    {

    }
    public virtual void SetFloatValue(float value)
    {

    }
    public virtual void SetBoolValue(bool value)
    {

    }
    public virtual void SetStringValue(string value)
    {

    }

    public virtual int GetIntValue()
    {
        return 0;
    }
    public virtual float GetFloatValue()
    {
        return 0.0f;
    }
    public virtual bool GetBoolValue()
    {
        return true;
    }
    public virtual string GetStringValue()
    {
        return string.Empty;
    }
}
