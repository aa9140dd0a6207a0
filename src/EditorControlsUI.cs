/*
 * Switches between editing custom on-screen controls and trying them out. Testing puts the game in
 * play state with gravity 5; stopping restores the menu state with gravity 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EditorControlsUI : MonoBehaviour
{
    public GameObject pnlTest;
    public GameObject pnlEditor;

    CustomControlsEditor editor;
    CustomControls test;

    // Use this for initialization
    void Start()
    {
        test = pnlTest.GetComponentInChildren<CustomControls>();
        editor = pnlEditor.GetComponentInChildren<CustomControlsEditor>();
        pnlEditor.SetActive(true);
        pnlTest.SetActive(false);
    }

    public void StartTesting()
    {
        GameManager.Instance.SetState(State.Game);
        PlayerManager.Instance.SetGravity(5);
        pnlTest.SetActive(true);
        // Hands the editor's current button range, size and positions to the test controls, so the
        // test uses unsaved edits.
        test.SetControlsData(editor.buttonRange, editor.size, editor.positions);
        pnlEditor.SetActive(false);
    }

    public void StopTesting()
    {
        pnlEditor.SetActive(true);
        pnlTest.SetActive(false);
        PlayerManager.Instance.SetGravity(0);
        GameManager.Instance.SetState(State.Menu);
    }

    public void GoBackToMenu()
    {
        Preloader.Instance.LoadSceneNow("01_MainMenu", false);
    }
}
