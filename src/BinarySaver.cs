/*
 * Serializes objects with BinaryFormatter to files or byte arrays and back, while SaveXML hands
 * off to XMLSaver. The file methods log serialization failures, rethrow them, and close the stream
 * in every case.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class BinarySaver
{
    public static void Save(object obj, string fileName, Type[] types = null)
    {
        // FileMode.Create overwrites any existing file.
        var fs = new FileStream(fileName, FileMode.Create);
        var formatter = new BinaryFormatter();
        try
        {
            formatter.Serialize(fs, obj);
        }
        catch (SerializationException e)
        {
            Debug.Log("Failed to serialize: " + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
        }
    }

    public static void SaveXML(object obj, string fileName, Type[] types = null)
    {
        XMLSaver.Save(obj, fileName, types);
    }

    public static object Load(string fileName, Type loadType, Type[] types = null)
    {
        // A missing file yields null rather than an exception.
        if (!File.Exists(fileName))
        {
            Debug.Log("File for loading is not exist. Path::" + fileName);
            return null;
        }

        var fs = new FileStream(fileName, FileMode.Open);
        object res = null;
        try
        {
            var formatter = new BinaryFormatter();
            // Returns the deserialized object without casting it to loadType.
            res = formatter.Deserialize(fs);
        }
        catch (SerializationException e)
        {
            Debug.Log("Failed to deserialize: " + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
        }

        return res;
    }

    public static byte[] ObjectToBytes(object obj)
    {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream();
        bf.Serialize(ms, obj);
        // ToArray copies the stream's contents into a new array.
        return ms.ToArray();
    }

    public static object BytesToObject(byte[] bytes)
    {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream(bytes);
        return bf.Deserialize(ms);
    }
}
