/*
 * A level read by XmlSerializer: its name, the scene to load, its start points and its achievement
 * references. Static fields hold the chosen level and start point, and the team color follows the
 * start point, None while there is none.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class LevelInfo : NamedEntity {
    static LevelInfo chosen;
    // The product's first level until one is chosen.
    public static LevelInfo current {
        get { return chosen ?? ProductInfo.current.levels[0]; }
        set { chosen = value; }
    }
    public static StartPoint currentStartingPoint;
    public static AllianceColor TeamColor {
        get { return currentStartingPoint == null ? AllianceColor.None : currentStartingPoint.color; }
    }

    [XmlAttribute]
    public string name { get; set; }
    public Scene scene;
    /// <summary>
    /// Each startpoint element sits directly under the level, with no wrapping element.
    /// </summary>
    [XmlElement("startpoint")]
    public List<StartPoint> startpoints;
    /// <summary>
    /// These sit inside a wrapping element, one achievement element each.
    /// </summary>
    [XmlArrayItem("achievement")]
    public List<AchievementRef> achievements;

    public class Scene {
        [XmlAttribute]
        public string name;
        public void Load() {
            Application.LoadLevel(name);
        }
    }

    public class StartPoint : NamedEntity {
        [XmlAttribute]
        public string name { get; set; }
        [XmlAttribute]
        public AllianceColor color;
        [XmlAttribute]
        public string desc;
    }
}
