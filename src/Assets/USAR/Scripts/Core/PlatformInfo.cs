/*
 * A platform from the product data: its id and its ports. Each port ties a port name and device
 * type to a binder channel, which RobotMotor.FindChannel looks up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class PlatformInfo {
    /// <summary>
    /// Starts as an empty platform, id Null and no ports, so every channel lookup gives -1 until it
    /// is replaced.
    /// </summary>
    public static PlatformInfo current = new PlatformInfo();

    /// <summary>
    /// Null when no platform has that id.
    /// </summary>
    public static PlatformInfo Find(TPlatformType id) {
        return ProductInfo.current.platforms.FirstOrDefault(p => p.id == id);
    }

    [XmlAttribute]
    public TPlatformType id;
    [XmlElement("port")]
    public List<Port> ports = new List<Port>();

    public class Port : NamedEntity {
        [XmlAttribute]
        public string name { get; set; }
        [XmlAttribute]
        public string desc;
        [XmlAttribute]
        public int binderChannel;
        [XmlAttribute]
        public RobotInfo.Device.Type type;
    }
}
