/*
 * Static logging helpers that prefix Unity console messages by severity, plus a Trace property
 * that stores an integer and logs it on each assignment.
 */
using UnityEngine;

public class QUATATRA : MonoBehaviour {
    public static void Log(string mess)
    {
        Debug.Log("--- " + mess);
    }
    public static void LogWarning(string mess)
    {
        Debug.LogWarning("-*- " + mess);
    }
    public static void LogError(string mess)
    {
        Debug.LogError("*** " + mess);
    }

    public static void LogValues(params object[] stuff)
    {
        // For example, LogValues(1, "a") logs "/!\ LogValues (2) - 1 - a".
        string finalString = "/!\\ LogValues (" + stuff.Length + ")" ;
        foreach (object o in stuff)
            finalString += " - " + o.ToString();
        Debug.Log(finalString);
    }
    public static int autoID = -1;
    /// <summary>
    /// Setting Trace stores the value in autoID, which starts at -1, and logs it through Log(int).
    /// </summary>
    public static int Trace
    {
        set
        {
            autoID = value;
            Log(autoID);
        }
        get
        {
            return autoID;
        }
    }
    public static void Log()
    {
        Debug.Log("/!\\ EmptyLog Requested /!\\");
    }
    public static void Log(int id)
    {
        Debug.Log("/!\\ " + id + " -> Log  Requested /!\\");
    }
}
