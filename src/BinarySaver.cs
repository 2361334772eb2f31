/*
 * Persists any serializable object to disk with BinaryFormatter and reads it back, either from a
 * file path or from a TextAsset found under Resources. Save creates or replaces the file, and Load
 * returns null when the file is absent. Save, Load and LoadFromAssets close their stream in
 * finally, log a SerializationException and rethrow it. Every read goes through
 * AllowAllVersionDeserializationBinder, which resolves each serialized type name against the
 * executing assembly rather than the assembly name stored in the data.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using UnityEngine;

public static class BinarySaver {

    public static bool FileExist(string file)
    {
        return File.Exists(file);
    }

    public static void Save(object obj, String fileName)
    {
        // FileMode.Create replaces any existing file with this name.
        FileStream stream = new FileStream(fileName, FileMode.Create);
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, obj);
        }
        catch (SerializationException ex)
        {
            Debug.LogWarning("Failed to serialize. Reason: " + ex.Message);
            throw; // (Rethrow exception to preserve original stack trace)
        }
        finally
        {
            // Closing in finally releases the file handle even when Serialize throws, so a later
            // Save or Load can open the same path.
            stream.Close();
        }
    }

    public static object Load(String fileName)
    {
        // A missing file gives null rather than an exception, so callers must check the result
        // before casting it.
        if (!File.Exists(fileName))
        {
            return null;
        }
        FileStream stream = new FileStream(fileName, FileMode.Open);
        object ret = null;
        try
        {
            ret = Deserialize(stream);

        }
        catch (SerializationException ex)
        {
            Debug.LogWarning("Failed to deserialize. Reason: " + ex.Message);
            throw; // (Rethrow exception to preserve original stack trace)
        }
        finally
        {
            stream.Close();
        }
        return ret;
    }

    private static object Deserialize(Stream stream)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Without this binder, the formatter resolves types against the assembly name recorded in
        // the stream.
        formatter.Binder = new AllowAllVersionDeserializationBinder();
        return formatter.Deserialize(stream);
    }

    public static void Delete(String fileName)
    {
        if (File.Exists(fileName))
        {
            File.Delete(fileName);
			Console.trace ("|||||| PLAYER DATA CLEARED: " + fileName + " |||||||");

        }
    }

    public static object LoadFromAssets(String fileName)
    {
        // The name is a Resources path without an extension. If no asset is found, textAsset is
        // null and reading bytes throws NullReferenceException before the try block is reached.
        TextAsset textAsset = Resources.Load(fileName) as TextAsset;

        Stream stream = new MemoryStream(textAsset.bytes);
        object ret = null;
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new AllowAllVersionDeserializationBinder();
            ret = formatter.Deserialize(stream);
        }
        catch (SerializationException ex)
        {
            Debug.Log("Failed to deserialize. Reason: " + ex.Message);
            throw; // (Rethrow exception to preserve original stack trace)
        }
        finally
        {
            stream.Close();
        }
        return ret;
    }
}

public sealed class AllowAllVersionDeserializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            Type typeToDeserialize = null;
            // The stored assembly name is discarded, so data written by another build of this
            // assembly still binds. For example, typeName "SaveData" becomes "SaveData, " followed
            // by the current assembly's full name.
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            typeToDeserialize = Type.GetType(string.Format("{0}, {1}",
                    typeName, assemblyName));
            return typeToDeserialize;
        }
        // Returning null here leaves type resolution to the formatter's default lookup.
        return null;
    }
}
