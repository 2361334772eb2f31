/*
 * Reads and writes whole text files, such as JSON strings, with File.WriteAllText and
 * File.ReadAllText, and reads text from a Resources TextAsset. Save and Load log an IOException as
 * a warning and rethrow it, and Load returns null when the file does not exist.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class JSONSaver {

    public static bool FileExist(string file)
    {
        return File.Exists(file);
    }

    public static void Save(String text, String fileName)
    {
        try
        {
            // WriteAllText creates the file, or overwrites all of its existing contents.
            File.WriteAllText(fileName, text);
        }
        catch (IOException ex)
        {
            Debug.LogWarning("Failed to save. Reason: " + ex.Message);
            throw; // (Rethrow exception to preserve original stack trace)
        }
        finally
        {
        }
    }

    public static string Load(String fileName)
    {
        if (!File.Exists(fileName))
        {
            return null;
        }
        string ret = null;
        try
        {
            // The whole file is read into one string, so very large files are held entirely in
            // memory.
            ret = File.ReadAllText(fileName);

        }
        catch (IOException ex)
        {
            Debug.LogWarning("Failed to load. Reason: " + ex.Message);
            throw; // (Rethrow exception to preserve original stack trace)
        }
        finally
        {
        }
        return ret;
    }

    public static void Delete(String fileName)
    {
        // Deleting a path that doesn't exist does nothing and raises no error.
        if (File.Exists(fileName))
        {
            File.Delete(fileName);
            Console.trace("|||||| PLAYER DATA CLEARED: " + fileName + " |||||||");

        }
    }

    public static string LoadFromAssets(String fileName)
    {
        TextAsset textAsset = Resources.Load(fileName) as TextAsset;

        try
        {
        }
        catch (IOException ex)
        {
            Debug.Log("Failed to LoadFromAsset. Reason: " + ex.Message);
            throw; // (Rethrow exception to preserve original stack trace)
        }
        finally
        {
        }
        // A missing asset returns null here instead of throwing.
        return textAsset != null ? textAsset.text : null;
    }
}
