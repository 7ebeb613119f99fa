/*
 * Stores any serializable object in PlayerPrefs as a Base64 string of its BinaryFormatter bytes,
 * and reads it back. Save returns false only when PlayerPrefs throws PlayerPrefsException;
 * serialization errors still propagate. Load returns default(T) for a missing key, and a stored
 * object of a different type fails at the cast.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class PrefsSerialize
{
    public static bool Save<T>(string prefKey, T serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(memoryStream, serializableObject);
        string data = System.Convert.ToBase64String(memoryStream.ToArray());

        try
        {
            PlayerPrefs.SetString(prefKey, data);
        }
        catch (PlayerPrefsException)
        {
            return false;
        }

        return true;
    }

    public static T Load<T>(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            return default(T);
        }

        BinaryFormatter formatter = new BinaryFormatter();
        string data = PlayerPrefs.GetString(prefKey);

        byte[] bytes = System.Convert.FromBase64String(data);
        MemoryStream memoryStream = new MemoryStream(bytes);

        return (T)formatter.Deserialize(memoryStream);
    }
}
