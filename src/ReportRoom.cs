/*
 * Modal report form that pauses the game while it is open and posts the typed text as feedback.
 * The room currently being played goes in the form's email field, and the app version is put in
 * front of the message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

public class ReportRoom : MonoBehaviour
{
    public ModalWindowUI window;
    public TMP_InputField input;

    private string sendFeedbackWeb = "http://feedback-server.example/BaL_Feedback/InsertFeedback.php";

    public void OpenReportWindow()
    {
        window.gameObject.SetActive(true);

        window.OpenWindow(Send, Back);

        Time.timeScale = 0;
    }

    public void Send()
    {
        // An empty field skips the request, but the time scale is still restored below.
        if (!input.text.Equals(string.Empty))
        {
            StartCoroutine(SendFeedbackCoroutine(input.text));
        }

        Time.timeScale = 1;
    }

    public void Back()
    {
        Time.timeScale = 1;

        input.text = string.Empty;
    }

    public IEnumerator SendFeedbackCoroutine(string messageString)
    {
        string room = GamePlayManager.Instance.actualRoom;

        WWWForm sendFeedback = new WWWForm();

        sendFeedback.AddField("email", room);
        sendFeedback.AddField("message", Application.version + ": " + messageString);

        WWW connection = new WWW(sendFeedbackWeb, sendFeedback);

        yield return connection;

        // The field is cleared only after the request finishes, while Back clears it at once.
        input.text = string.Empty;
    }
}
