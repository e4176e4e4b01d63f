// Stand-in for the Easy Save 3 plug-in's ES3 class: not the plug-in, a plain replacement so the scripts run on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using ES3Internal;
using UnityEngine;

/// <summary>
/// Key/value save storage: every key lives in one JSON file under Application.persistentDataPath.
/// The file is read again on each call, so a file deleted or changed in between is seen.
/// </summary>
public static class ES3
{
    /// <summary>Name of the save file inside Application.persistentDataPath.</summary>
    public const string k_FileName = "SaveFile.es3";

    /// <summary>Full path of the save file.</summary>
    public static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, k_FileName); }
    }

    /// <summary>Stores the value under the key (replacing an earlier one) and writes the file.</summary>
    public static void Save<T>(string i_Key, T i_Value)
    {
        JsonObject data = read();
        data[i_Key] = JsonSerializer.SerializeToNode(i_Value);

        using (FileStream stream = Open(ES3FileMode.Write))
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            data.WriteTo(writer);
        }
    }

    /// <summary>Reads the value stored under the key; throws KeyNotFoundException when there is none.</summary>
    public static T Load<T>(string i_Key)
    {
        JsonNode node;
        if (!read().TryGetPropertyValue(i_Key, out node))
        {
            throw new KeyNotFoundException(string.Format("Key \"{0}\" was not found in file \"{1}\"", i_Key, FilePath));
        }

        return node == null ? default(T) : node.Deserialize<T>();
    }

    /// <summary>True when the save file holds the key.</summary>
    public static bool KeyExists(string i_Key)
    {
        return read().ContainsKey(i_Key);
    }

    /// <summary>Opens the save file: Read (existing, read-only), Write (create or truncate), Append (open or create).</summary>
    internal static FileStream Open(ES3FileMode i_Mode)
    {
        if (i_Mode != ES3FileMode.Read)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
        }

        switch (i_Mode)
        {
            case ES3FileMode.Read:
                return new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            case ES3FileMode.Write:
                return new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None);
            default:
                return new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.None);
        }
    }

    // The whole file as a JSON object; empty when there is no file yet. A damaged file throws.
    private static JsonObject read()
    {
        if (!File.Exists(FilePath))
        {
            return new JsonObject();
        }

        using (FileStream stream = Open(ES3FileMode.Read))
        {
            if (stream.Length == 0)
            {
                return new JsonObject();
            }

            JsonNode node = JsonNode.Parse(stream);
            JsonObject data = node as JsonObject;
            if (data == null)
            {
                throw new FormatException(string.Format("Save file \"{0}\" is not a key/value object", FilePath));
            }

            return data;
        }
    }
}
