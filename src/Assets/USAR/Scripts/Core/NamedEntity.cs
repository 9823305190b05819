/*
 * Contract for a read-only name property marked with XmlAttribute.
 */
using System.Xml.Serialization;

public interface NamedEntity {
    [XmlAttribute]
    string name { get; }
}
