/*
 * Deserializes the product's settings once, on the first read of current, from a resource embedded
 * in the assembly, and keeps them. Levels, robots, platforms and badges are all reached through
 * that one object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

// The product, read from Product.xml when the game starts.
[XmlRoot("product")]
public class ProductInfo {
    static ProductInfo loaded;
    public static ProductInfo current {
        get {
            if (loaded == null) {
                using (var s = typeof(ProductInfo).Assembly.GetManifestResourceStream("Product.xml"))
                    loaded = (ProductInfo)new XmlSerializer(typeof(ProductInfo)).Deserialize(s);
            }
            return loaded;
        }
    }

    [XmlAttribute("version")]
    public string versionText;
    /// <summary>
    /// Parsed anew on each read; the text must be in Version's form, such as 2.1.0, or the getter
    /// throws.
    /// </summary>
    [XmlIgnore]
    public Version version { get { return new Version(versionText); } }
    [XmlAttribute]
    public string copyright;
    [XmlAttribute]
    public string menuLevel;

    /// <summary>
    /// Each list sits in a wrapping element, one named child per entry.
    /// </summary>
    [XmlArrayItem("level")]
    public List<LevelInfo> levels;
    [XmlArrayItem("robot")]
    public List<RobotInfo> robots;
    [XmlArrayItem("platform")]
    public List<PlatformInfo> platforms;
    [XmlArrayItem("badge")]
    public List<Badge> achievements;

    public class Badge {
        [XmlAttribute]
        public string slug, name, description, icon;
    }
}
