/*
 * Wraps the system clipboard as a static string property for reading and writing.
 */
using UnityEngine;

public class ClipboardHelper
{
    public static string clipBoard
    {
        get
        {
            return GUIUtility.systemCopyBuffer;
        }
        set
        {
            GUIUtility.systemCopyBuffer = value;
        }
    }
}
