using UnityEngine;

/// <summary>
/// Calls no-argument or one-argument methods on the current Unity Android activity. Every overload
/// returns false on any exception, including a missing method or a non-Android platform, and never
/// rethrows.
/// </summary>
public class AndroidExtension
{
    /// <summary>
    /// Метод для вызова любого метода у активности в Android
    /// </summary>
    /// <param name="methodName">Имя метода</param>
    /// <returns></returns>
    public static bool CallMethod(string methodName)
    {
        try
        {
            // Both Java handles are disposed after each call so no local references are left
            // behind.
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                context.Call(methodName);
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// /// Метод для вызова любого метода у активности в Android с одним параметром типа string
    /// </summary>
    /// <param name="methodName">Имя метода</param>
    /// <param name="value">Значение</param>
    /// <returns></returns>
    public static bool CallMethod(string methodName, string value)
    {
        try
        {
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                context.Call(methodName, value);
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// /// Метод для вызова любого метода у активности в Android с одним параметром типа int
    /// </summary>
    /// <param name="methodName">Имя метода</param>
    /// <param name="value">Значение</param>
    /// <returns></returns>
    public static bool CallMethod(string methodName, int value)
    {
        try
        {
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                context.Call(methodName, value);
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// /// Метод для вызова любого метода у активности в Android с одним параметром типа любого
    /// </summary>
    /// <param name="methodName">Имя метода</param>
    /// <param name="value">Значение</param>
    /// <returns></returns>
    public static bool CallMethod(string methodName, object value)
    {
        try
        {
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The object overload passes the value as a single argument; an argument type with
                // no Java counterpart ends up in the catch and returns false.
                context.Call(methodName, value);
            }

            return true;
        }
        catch
        {
            return false;
        }
    }
}
