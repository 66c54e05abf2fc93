// Stand-in for the native message box plug-in: ShowTip stands in for the dialog and logs its text
// and button label through Debug.Log.
using UnityEngine;

public static class MessageBox
{
    public static void ShowTip(string message, string buttonText)
    {
        Debug.Log("MessageBox: " + message + " [" + buttonText + "]");
    }
}
