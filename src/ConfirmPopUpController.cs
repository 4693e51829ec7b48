/*
 * Opens the ConfirmPopUp prefab and keeps it in instance; once Show has set the text and callback,
 * a yes or no click clears instance, closes the pop-up and reports the answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no question under the root Canvas; instance is the open one, else null.
/// </summary>
public class ConfirmPopUpController : BasePopUp
{
    public static ConfirmPopUpController instance;

    static readonly Dictionary<string, string> messages = new Dictionary<string, string>
    {
        { "endgame", "Are you sure you want to quit the game?" }
    };

    public Text message;
    private Action<bool> onAnswer;

    public static ConfirmPopUpController CreateAlert()
    {
        instance = Show<ConfirmPopUpController>("ConfirmPopUp");
        return instance;
    }

    public void Show(string key, Action<bool> callBack)
    {
        // Keys in messages, such as endgame, become their sentence; any other key is shown as
        // given.
        message.text = messages.ContainsKey(key) ? messages[key] : key;
        onAnswer = callBack;
    }

    public void OnYesClick() { Answer(true); }
    public void OnNoClick() { Answer(false); }

    void Answer(bool result)
    {
        // Cleared before the callback, so a callback that opens a new alert keeps it as instance.
        instance = null;
        Close();
        onAnswer(result);
    }
}
