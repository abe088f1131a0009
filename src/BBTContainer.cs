/*
 * Keeps a list of distinct strings in bbts.xml under the save path. SaveBBT reads any existing
 * entries, rewrites the document as a single string_id element with one x element per entry, and
 * appends the new text only when no existing entry equals it.
 */
using Assets.Scripts;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("BBTCollection")]
public class BBTContainer : MonoBehaviour
{
    [XmlArray("BBTs")]
    [XmlArrayItem("BBT")]
    private string temp;

    public static void SaveBBT(string text)
    {
        string path = Constants.SavePath + "bbts.xml";
        var xmldoc = new XmlDocument();
        // A null resolver stops Load from fetching external resources, such as DTDs, that the file
        // refers to.
        xmldoc.XmlResolver = null;
        List<string> bbts = new List<string>();
        if (File.Exists(path))
        {
            xmldoc.Load(path);
            // Entries from every string_id element are merged, so after saving there is only one
            // such element.
            XmlNodeList branches = xmldoc.GetElementsByTagName("string_id");
            foreach (XmlNode node in branches)
            {
                XmlNodeList children = node.ChildNodes;
                foreach (XmlNode child in children)
                {
                    if (child.Name == "x")
                    {
                        bbts.Add(child.InnerText);
                    }
                }
            }
        }
        else
        {
            xmldoc.AppendChild(xmldoc.CreateElement("BBTCollection"));
        }
        XmlElement root = xmldoc.DocumentElement;
        //create node
        root.RemoveAll();
        XmlElement lastBranch = xmldoc.CreateElement("string_id");
        XmlElement item;
        for (int i = 0; i < bbts.Count; i++)
        {
            item = xmldoc.CreateElement("x");
            item.InnerText = bbts[i];
            // Example: stored a and b with text b saves a, b and adds nothing; text c saves a, b,
            // c.
            if(text == bbts[i])
            {
                text = null;
            }
            lastBranch.AppendChild(item);
            root.AppendChild(lastBranch);
        }
        if (text != null)
        {
            item = xmldoc.CreateElement("x");
            item.InnerText = text;
            lastBranch.AppendChild(item);
            root.AppendChild(lastBranch);
        }
        xmldoc.Save(path);
    }
}
