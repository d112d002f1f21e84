/*
 * Menu actions read from XML. Each member is matched by the name in its XmlEnum attribute, such as
 * "help" for OpenHelp.
 */
using System.Xml.Serialization;

namespace EvmeNex.UIReader.Model
{
    [System.Serializable]
    public enum xmlMenuAction
    {
        [XmlEnum(Name = "about")]
        About,
        [XmlEnum(Name = "help")]
        OpenHelp, 
        [XmlEnum(Name = "url")]
        Url,
        [XmlEnum(Name = "update")]
        Update,
        [XmlEnum(Name="TestBugReport")]
        TestBugReport
    }
}
