using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer to and from files and text assets. LoadToXML throws when the file is missing or
/// unreadable; Player.Load builds a fresh profile on that.
/// </summary>
public static class xmlManager
{
    public static object LoadToXML<T>(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            return serializer.Deserialize(stream);
        }
    }

    public static void SaveToXML<T>(T obj, string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            serializer.Serialize(stream, obj);
        }
    }

    public static object LoadToResouces<T>(string name)
    {
        TextAsset asset = Resources.Load(name) as TextAsset;
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(asset.text))
        {
            return serializer.Deserialize(reader);
        }
    }
}
