/*
 * Describes the XML layout read by LocalizationManager.initStrings: a stringresources root holding
 * a strings list of string elements, each with an id attribute and one child element per language.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
    [XmlArray("strings"), XmlArrayItem("string")]
    public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

public class XMLLocalizedStringNode
{
    [XmlAttribute("id")]
    public string id;
    public string en;
    public string sk;
    public string es;
    public string pt;
    public string it;
    public string de;
    public string fr;
    public string ru;
    /// <summary>
    /// sk, chn and chns are deserialized but never read, since their names are absent from
    /// LocalizationManager's languages array.
    /// </summary>
    public string chn;
    public string chns;
}
