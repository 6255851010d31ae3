using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine; 
using UnityEngine.UI;
using System.Text;
using LitJson;

/// <summary>
/// Key/value save store persisted as a whole file in the persistent data path.
/// </summary>
public class Dataset
{
    // The dictionary that stores the records.
    public Dictionary<string, string> Records = new Dictionary<string, string>();

    public Dataset()
    {
        //If we have previously saved stuff, we'll open it.
        if(File.Exists(Application.persistentDataPath + "/playerinfo.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/playerinfo.dat", FileMode.Open);
            
            // A corrupt or truncated file keeps the records read before the damage, so the next
            // Set writes them back with the new key.
            try
            {
                ReadRecords(new BinaryReader(file, Encoding.UTF8), Records);
            }
            catch(Exception)
            {
                // Unreadable save data; keep the records read so far.
            }
            
            file.Close();
        }
    }
    
    // The Get method for a particular record.
    public string Get(string key)
    {
        return get(key);
    }

    public string get(string key)
    {
        if (Records.ContainsKey(key))
        {
            return Records[key];   
        }
        return null;
    }
	
    public void Put(string key, string value)
    {
        Set(key, value);
    }

    public void put(string key, string value)
    {
        Set(key, value);
    }

    /// <summary>
    /// Every write rewrites the whole file, so the cost grows with the record count.
    /// </summary>
    public void Set(string key, string value)
    {
        // File.Create truncates before writing; a failure mid-write can leave a partial file that
        // the constructor then treats as unreadable.
        FileStream file = File.Create(Application.persistentDataPath + "/playerinfo.dat");
        Records[key] = value;

        WriteRecords(new BinaryWriter(file, Encoding.UTF8), Records);
        file.Close();   
    }

    /// <summary>
    /// Format: an Int32 count, then for each record a key, a has-value flag and the value only when
    /// the flag is true, so null values round-trip.
    /// </summary>
    private static void ReadRecords(BinaryReader reader, Dictionary<string, string> records)
    {
        int count = reader.ReadInt32();
        for(int i = 0; i < count; i++)
        {
            string key = reader.ReadString();
            records[key] = reader.ReadBoolean() ? reader.ReadString() : null;
        }
    }

    private static void WriteRecords(BinaryWriter writer, Dictionary<string, string> records)
    {
        writer.Write(records.Count);
        foreach(KeyValuePair<string, string> pair in records)
        {
            writer.Write(pair.Key);
            writer.Write(pair.Value != null);
            if(pair.Value != null)
            {
                writer.Write(pair.Value);
            }
        }
        writer.Flush();
    }
}
