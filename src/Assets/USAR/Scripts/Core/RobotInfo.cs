/*
 * A robot from the product data: its name, prefab path, motor and sensor devices, and
 * driver-control mappings. Each device lists connections by platform. RobotMotor.FindChannel takes
 * the first connection for the current platform, then looks its port up among that platform's
 * ports of the device's type to get the binder channel, giving -1 if any step finds nothing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class RobotInfo : NamedEntity {
    public static List<RobotInfo> List { get { return ProductInfo.current.robots; } }
    static RobotInfo chosen;
    // The first robot until one is chosen.
    public static RobotInfo current {
        get { return chosen ?? List[0]; }
        set { chosen = value; }
    }

    [XmlAttribute]
    public string name { get; set; }
    public Model model;
    [XmlArrayItem("device")]
    public List<Device> motors;
    [XmlArrayItem("device")]
    public List<Device> sensors;
    public LevelSettings levelsettings = new LevelSettings();

    public class Model {
        [XmlAttribute]
        public string path;
        public GameObject Load() {
            // Resources.Load gives null when no asset is at the path.
            return (GameObject)Resources.Load(path);
        }
    }

    public class Device : NamedEntity {
        /// <summary>
        /// Ports are matched only against devices of the same type, so a motor name can't resolve
        /// to a sensor port.
        /// </summary>
        public enum Type { motor, sensor }

        [XmlAttribute]
        public string name { get; set; }
        [XmlElement("connection")]
        public List<Connection> connections;
    }

    public class Connection {
        [XmlAttribute]
        public TPlatformType platform;
        [XmlAttribute]
        public string port;
    }

    public class LevelSettings {
        [XmlArrayItem("mapping")]
        public List<Mapping> driverControls;
    }

    public class Mapping {
        [XmlElement("axis")]
        public Axis[] axes;
        [XmlElement("motor")]
        public List<Device> motors;
    }
}
