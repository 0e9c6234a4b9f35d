/*
 * Turns any serializable object into a Base64 string through one shared BinaryFormatter, and back
 * again. Load returns the type's default for an empty string.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Serializer : MonoBehaviour
{

    public static BinaryFormatter bf = new BinaryFormatter();

    public static string Save(object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();
        bf.Serialize(memoryStream, serializableObject);
        String data = Convert.ToBase64String(memoryStream.ToArray());
        return data;
    }

    public static T Load<T>(String data)
    {
        if (data == string.Empty)
        {
            return default(T);
        }

        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(data));

        // The cast throws if the stored object is not a T.
        return (T)bf.Deserialize(memoryStream);
    }

}
