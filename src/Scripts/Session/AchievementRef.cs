/*
 * Refers to one achievement by slug, which XmlSerializer writes as an attribute.
 */
using System.Xml.Serialization;

public class AchievementRef {
    [XmlAttribute]
    public string slug;

    public AchievementRef() {}
    public AchievementRef(string slug) {
        this.slug = slug;
    }
}
