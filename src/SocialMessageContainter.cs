/*
 * Loads social messages as XML into an in-memory SocialMessageCollection. At Start the XML comes
 * from a Resources text asset, and other methods read, overwrite or create SocialMessages.xml
 * under the persistent data path. The XML attributes on SocialMessageCollection and
 * SocialMessageUnit set the element and attribute names that both directions use.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class SocialMessageContainter : MonoBehaviour
{
    private SocialMessages messagesScript;
    public SocialMessageCollection collection = new SocialMessageCollection();
    
    IEnumerator Start()
    {
        // Only the list is copied, so the collection object assigned in the inspector stays the
        // same one.
        collection.socialMessages = ReadXmlFromResources().socialMessages;        
        // Yielding once makes Start a coroutine that ends on the next frame.
        yield return 0;
    }

    SocialMessageCollection ReadXmlFromResources()
    {
        TextAsset xmlData = Resources.Load<TextAsset>("SocialMessages");
        XmlSerializer serializer = new XmlSerializer(typeof(SocialMessageCollection));
        // TextAsset.ToString returns the asset's text, which is parsed from memory.
        StringReader reader = new StringReader(xmlData.ToString());

        SocialMessageCollection messages = serializer.Deserialize(reader) as SocialMessageCollection;
        reader.Close();

        return messages;
    }

    void CopyXmlToScriptable()
    {
        // Prints each message with its category and appends only the message text to the
        // ScriptableObject's list.
        var socialMessages = ReadXmlFile();
        foreach(SocialMessageUnit msg in socialMessages.socialMessages)
        {
            print(msg.category + " : "+msg.message);
            messagesScript.messages.Add(msg.message);
        }
    }

    SocialMessageCollection ReadXmlFile()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SocialMessageCollection));
        SocialMessageCollection messages;
        // FileMode.Open throws if the file does not exist.
        using (FileStream stream = new FileStream(Application.persistentDataPath + "/SocialMessages.xml", FileMode.Open))
        {
            messages = serializer.Deserialize(stream) as SocialMessageCollection;
        }

        return messages;
    }

    void UpdateXmlFile()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SocialMessageCollection));
        // FileMode.Truncate needs an existing file. Use CreatXMLFile to make one first.
        FileStream stream = new FileStream(Application.persistentDataPath + "/SocialMessages.xml", FileMode.Truncate);

        serializer.Serialize(stream, collection);
        stream.Close();
    }

    void CreatXMLFile()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SocialMessageCollection));
        // FileMode.Create makes the file, or replaces any existing one.
        FileStream stream = new FileStream(Application.persistentDataPath + "/SocialMessages.xml", FileMode.Create);

        serializer.Serialize(stream, collection);
        stream.Close();
    }

}

[System.Xml.Serialization.XmlRoot("SocialMessageCollection")]
public class SocialMessageCollection 
{   
    /// <summary>
    /// Serialized as a socialMessages element holding one SocialMessageUnit element per entry.
    /// </summary>
    [System.Xml.Serialization.XmlArray("socialMessages")]
    [System.Xml.Serialization.XmlArrayItem("SocialMessageUnit")]
    public List<SocialMessageUnit> socialMessages = new List<SocialMessageUnit>();

}

[System.Serializable]
public class SocialMessageUnit
{
    /// <summary>
    /// Category and Message are written as attributes on each SocialMessageUnit element.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("Category")]
    public string category;

    [System.Xml.Serialization.XmlAttribute("Message")]
    public string message;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to build units while reading.
    /// </summary>
    public SocialMessageUnit()
    {
        category = string.Empty;
        message = string.Empty;
    }

    public SocialMessageUnit(string category, string message)
    {
        this.category = category;
        this.message = message;
    }
}
