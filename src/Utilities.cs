using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Helpers for reading the server's JSON replies.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Reads key as T, converting where the JSON type differs (an integer, read as long, gives an
    /// int). A missing or null value, or one that can't be converted, gives false and default(T).
    /// </summary>
    public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
    {
        value = default(T);
        object obj;
        if (!dictionary.TryGetValue(key, out obj) || obj == null)
        {
            return false;
        }

        if (obj is T)
        {
            value = (T)obj;
            return true;
        }

        try
        {
            value = (T)Convert.ChangeType(obj, typeof(T), CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
        {
            return false;
        }
    }
}
