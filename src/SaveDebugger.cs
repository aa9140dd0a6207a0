/*
 * Debug-only overlay that shows the current save's simple fields as editable rows and writes edits
 * back before forcing a save. Start removes the object outside debug builds; otherwise it keeps
 * the object across scene loads and builds the rows once through Temp. Temp reflects over
 * SaveData's public fields and creates a row prefab for each int, float, bool or string field. It
 * stacks the rows downward and records each field with its row in group. FoceSaveLocal and
 * FoceSaveOnline run UpdateValues to copy every row back, then call the matching SaveManager save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs one reflected field with its row; variableType holds the field type's full name and picks
/// which getter UpdateValues calls.
/// </summary>
[Serializable]
public class SaveDebuggerGroup
{
    public string variableType;
    public SaveDebuggerVariable variableInput;
    public System.Reflection.FieldInfo field;
}

public class SaveDebugger : MonoBehaviour
{
    public GameObject intPrefab;
    public GameObject floatPrefab;
    public GameObject boolPrefab;
    public GameObject stringPrefab;
    public RectTransform content;
    public GameObject contentPanel;

    public List<SaveDebuggerGroup> group;

    public SaveData saveData;

    void Start()
    {
        // Debug.isDebugBuild is true in the editor and in development builds, so release players
        // never see this panel.
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        group = new List<SaveDebuggerGroup>();
        Temp();
    }

    void Temp()
    {
        saveData = SaveManager.Instance.saveData;
        Type objectType = saveData.GetType();

        // GetFields with no flags returns public fields only, so private fields and properties
        // never get a row.
        var fields = objectType.GetFields();

        float offset = 0;

        foreach (var member in fields)
        {
            GameObject obj = null;
            SaveDebuggerVariable vIn = null;
            SaveDebuggerGroup vGroup = null;
            // Type.ToString gives the full type name, which is matched against these four strings;
            // arrays, nested classes and any other field type fall to default and get no row.
            switch (member.FieldType.ToString())
            {
                case "System.Int32":
                    obj = Instantiate(intPrefab, content.transform);
                    obj.transform.localPosition += new Vector3(0, offset, 0);
                    // Each row sits 140 units below the previous one: the first at offset 0, the
                    // second at -140, the third at -280.
                    offset -= 140;

                    vIn = obj.GetComponent<SaveDebuggerVariable>();
                    vIn.SetIntValue(((int)member.GetValue(saveData)));
                    vIn.SetLabel(member.Name);
                   
                    vGroup = new SaveDebuggerGroup();
                    vGroup.variableType = "System.Int32";
                    vGroup.variableInput = vIn;
                    vGroup.field = member;
                    group.Add(vGroup);
                    break;
                case "System.Single":
                    obj = Instantiate(floatPrefab, content.transform);
                    obj.transform.localPosition += new Vector3(0, offset, 0);
                    offset -= 140;

                    vIn = obj.GetComponent<SaveDebuggerVariable>();
                    vIn.SetFloatValue(((float)member.GetValue(saveData)));
                    vIn.SetLabel(member.Name);
                    
                    vGroup = new SaveDebuggerGroup();
                    vGroup.variableType = "System.Single";
                    vGroup.variableInput = vIn;
                    vGroup.field = member;
                    group.Add(vGroup);
                    break;
                case "System.Boolean":
                    obj = Instantiate(boolPrefab, content.transform);
                    obj.transform.localPosition += new Vector3(0, offset, 0);
                    offset -= 140;

                    vIn = obj.GetComponent<SaveDebuggerVariable>();
                    vIn.SetBoolValue(((bool)member.GetValue(saveData)));
                    vIn.SetLabel(member.Name);
                    
                    vGroup = new SaveDebuggerGroup();
                    vGroup.variableType = "System.Boolean";
                    vGroup.variableInput = vIn;
                    vGroup.field = member;
                    group.Add(vGroup);
                    break;
                case "System.String":
                    obj = Instantiate(stringPrefab, content.transform);
                    obj.transform.localPosition += new Vector3(0, offset, 0);
                    offset -= 140;

                    vIn = obj.GetComponent<SaveDebuggerVariable>();
                    vIn.SetStringValue((string)member.GetValue(saveData));
                    vIn.SetLabel(member.Name);

                    vGroup = new SaveDebuggerGroup();
                    vGroup.variableType = "System.String";
                    vGroup.variableInput = vIn;
                    vGroup.field = member;
                    group.Add(vGroup);
                    break;


                default:
                    break;
            }
            
        }

        // After n rows offset is -140n, so with 3 rows the content height becomes 420 and the
        // content rect grows to fit every row.
        content.sizeDelta = new Vector2(0, -offset);

    }

    /// <summary>
    /// Writes into whatever SaveData SaveManager holds at call time, not the one cached by Temp;
    /// rows reach their fields through group.
    /// </summary>
    private void UpdateValues()
    {
        SaveData saveData = SaveManager.Instance.saveData;

        for (int i = 0; i < group.Count; i++)
        {
            switch (group[i].variableType)
            {
                case "System.Int32":
                    // GetIntValue parses the row's text, so a non-numeric entry throws here and
                    // leaves the fields after it unwritten.
                    group[i].field.SetValue(saveData, group[i].variableInput.GetIntValue());
                    break;
                case "System.Single":
                    group[i].field.SetValue(saveData, group[i].variableInput.GetFloatValue());
                    break;
                case "System.Boolean":
                    group[i].field.SetValue(saveData, group[i].variableInput.GetBoolValue());
                    break;
                case "System.String":
                    group[i].field.SetValue(saveData, group[i].variableInput.GetStringValue());
                    break;


                default:
                    break;
            }
        }
    }

    /// <summary>
    /// UpdateValues must run first, otherwise the save would be written without the edits made in
    /// the panel.
    /// </summary>
    public void FoceSaveLocal()
    {
        UpdateValues();
        SaveManager.Instance.SaveLocal();
    }
    public void FoceSaveOnline()
    {
        UpdateValues();
        SaveManager.Instance.SaveCloud(true);

    }

    /// <summary>
    /// Only shows the panel; rows are built once in Start, so opening does not refresh them from
    /// the save.
    /// </summary>
    public void Open()
    {
        contentPanel.SetActive(true);
    }

    public void Close()
    {
        contentPanel.SetActive(false);
    }

}
