/*
 * XML-mapped manufacturer record: id is read from an attribute and the display name from a "name"
 * element.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[System.Serializable]
[XmlType("manufacturer")]
public class Manufacturer
{

    [XmlAttribute("id")]
    public string id = "0";

    [XmlElement("name")]
    public String displayName = "DefaultName";
    public string icon = "0";
}
