/*
 * Writes and reads objects as XML files with XmlSerializer. Extra types can be passed for members
 * whose runtime types differ from their declared ones. Load returns an untyped object that the
 * caller must cast, or null when the file is missing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class XMLSaver
{
    public static void Save(object obj, string fileName, Type[] types = null)
    {
        // File.Create overwrites any existing file at that path.
        using (FileStream fs = File.Create(fileName))
        {
            // The serializer is built from the object's runtime type, so the XML root matches the
            // actual class passed in.
            Type type = obj.GetType();
            Debug.Log("XML save type::" + type);
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            if (types != null)
                xmlSerializer = new XmlSerializer(type, types);
            xmlSerializer.Serialize(fs, obj);
        }
    }

    public static object Load(string fileName, Type objType, Type[] types = null)
    {
        // A missing file yields null instead of an exception; errors while parsing an existing
        // file still throw.
        if (!File.Exists(fileName))
        {
            return null;
        }

        object obj = null;
        using (FileStream fs = File.OpenRead(fileName))
        {
            XmlSerializer xmlSerializer = new XmlSerializer(objType);
            if (types != null)
                xmlSerializer = new XmlSerializer(objType, types);
            // DTD processing is prohibited and no resolver is set, so the reader does not process
            // document type definitions or fetch external resources.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(fs, settings))
            {
                obj = xmlSerializer.Deserialize(reader);
            }
        }

        return obj;
    }
}
