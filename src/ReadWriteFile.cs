/*
 * Saves and loads any object with BinaryFormatter to a ".sk" file under
 * Application.persistentDataPath. Save catches and logs any failure, while Read lets
 * deserialization errors reach the caller.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ReadWriteFile
{
    public const string defaultExtention = ".sk";

    public static void Save<T>(T data, string fileName)
    {
        try
        {
            BinaryFormatter binary = new BinaryFormatter();
            using FileStream file = File.Create(Application.persistentDataPath + "/" + fileName + defaultExtention);
            binary.Serialize(file, data);
            file.Close();
        }
        catch (System.Exception e)
        {
            Debug.Log("Luu loi! " + e.Message);
        }
    }

    public static T Read<T>(string fileName)
    {
        // When the file is missing, a reference type gets null, but ChangeType throws for a value
        // type, because null cannot convert to one.
        if (File.Exists(Application.persistentDataPath + "/" + fileName + defaultExtention))
        {
            BinaryFormatter binary = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + fileName + defaultExtention, FileMode.Open);
            T data = (T)binary.Deserialize(file);
            file.Close();
            return data;
        }
        else
            return (T)System.Convert.ChangeType(null, typeof(T));
    }

}
