/*
 * Feedback panel that collects an optional email and a required message and posts them as a form.
 * Opening it rebuilds the localized labels and clears both fields. Sending starts a coroutine that
 * sets _sending, which blocks both the back and send buttons until the request returns, and then
 * hides the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using TMPro;

public class SendFeedback : MonoBehaviour
{
    public GameObject feedbackPanel;
    public TextMeshProUGUI tmpEmail;
    public TextMeshProUGUI tmpBug;

    public TMP_InputField emailInput;
    public TMP_InputField messageInput;

    private string sendFeedbackWeb = "http://feedback-server.example/BaL_Feedback/InsertFeedback.php";
    /// <summary>
    /// True from the start of a request until it completes, which stops double sends and closing
    /// while a request is running.
    /// </summary>
    private bool _sending;

    public void ClickOpenPanelButton()
    {
        this.gameObject.SetActive(true);

        feedbackPanel.SetActive(true);

        // The headings use TextMeshPro rich text, with size 48 for the label and 30 for the hint
        // lines.
        tmpEmail.text = "<size=" + 48 + ">" + LocalizationManager.Instance.GetLocalizedValue("email") + ":</size>\n" + "<size=" + 30 + ">" + LocalizationManager.Instance.GetLocalizedValue("optional") + " </size> ";
        tmpBug.text = "<size=" + 48 + ">" + LocalizationManager.Instance.GetLocalizedValue("message") + ":</size>\n" + "<size=" + 30 + "><color=#E33939>" + LocalizationManager.Instance.GetLocalizedValue("required") + "</size>\n" + "<size=" + 30 + "><color=#FFF>" + LocalizationManager.Instance.GetLocalizedValue("be_specific") + "</size>\n" + "<size=" + 30 + ">" + LocalizationManager.Instance.GetLocalizedValue("max_char") + "</size> ";
        emailInput.placeholder.GetComponent<TextMeshProUGUI>().text = string.Empty + LocalizationManager.Instance.GetLocalizedValue("email") + "...";
        emailInput.text = string.Empty;
        messageInput.placeholder.GetComponent<TextMeshProUGUI>().text = string.Empty + LocalizationManager.Instance.GetLocalizedValue("message_placeholder") + "...";
        messageInput.text = string.Empty;
    }

    public void ClickBackButton()
    {
        if (_sending)
            return;

        gameObject.SetActive(false);
    }

    public void ClickSendButton()
    {
        if (_sending)
            return;

        // Only the message is checked, so an empty email is sent as an empty field.
        if (messageInput.text.Equals(string.Empty))
            return;

        StartCoroutine(SendFeedbackCoroutine(emailInput.text, messageInput.text));
    }

    public IEnumerator SendFeedbackCoroutine(string email, string messageString)
    {
        _sending = true;
        
        WWWForm sendFeedback = new WWWForm();

        sendFeedback.AddField("email", email);
        sendFeedback.AddField("message", Application.version + ": " + messageString);

        WWW connection = new WWW(sendFeedbackWeb, sendFeedback);

        yield return connection;

        // Cleared before ClickBackButton is called, otherwise its own guard would keep the panel
        // open.
        _sending = false;
        
        ClickBackButton();
    }
}
