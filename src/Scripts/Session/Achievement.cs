/*
 * Describes one achievement whose slug both identifies it and encodes its product tag, level,
 * level tag and ordinal as dash-separated fields. Equality and hashing use only the slug.
 * Extension methods convert between achievements and slug-only references, and resolve references
 * through the current session.
 */
#pragma warning disable 649
using System;
using System.Collections;
using System.Collections.Generic;
using SXML;
using System.Xml.Serialization;

public class Achievement
{
	public enum Level
	{
		Motivation = 1, Progress, Mastery, Knowledge, Certification
	} // Levels; don't change values
	[XmlAttribute]
	public readonly string slug;
	public readonly string name, description;
	public bool passed;
	public readonly IImage icon;
	[XmlArrayItem("achievement")]
	public List<AchievementRef> meta;
	[Obsolete("This constructor is for use by XML serialization only", true)]
	public Achievement () {}
	public Achievement(string slug, string name, string description, bool passed, IImage icon) {
		this.slug = slug;
		this.name = name;
		this.description = description;
		this.passed = passed;
		this.icon = icon;
	}
	
	public override bool Equals(object obj)
	{
		if (obj is Achievement)
			return this.slug == ((Achievement)obj).slug;
		if (obj is AchievementRef)
			return this.slug == ((AchievementRef)obj).slug;
		return false;
	}
	
	public override int GetHashCode()
	{
		return slug.GetHashCode();
	}
	
	/// <summary>
	/// For a slug such as "x-p-2-t-7", this returns "p", GetLevel reads 2 as Progress, GetLevelTag
	/// returns "t" and GetOrdinal returns 7; field 0 is never read.
	/// </summary>
	public string GetProductTag()
	{
		return slug.Split('-')[1];
	}
	
	public Level GetLevel()
	{
		return (Level)(int.Parse(slug.Split('-')[2]));
	}
	
	public string GetLevelTag()
	{
		return slug.Split('-')[3];
	}
	
	public int GetOrdinal()
	{
		return int.Parse(slug.Split('-')[4]);
	}
}

public static class ExtensionsForAchievementRef {
	public static Achievement DeRef (this AchievementRef r)
	{
		return Session.current.GetAchievementInfo(r.slug);
	}
	public static AchievementRef Ref (this Achievement a)
	{
		return new AchievementRef(a.slug);
	}
	/// <summary>
	/// Lazy: each reference is resolved only as the sequence is enumerated, and again on every new
	/// enumeration.
	/// </summary>
	public static IEnumerable<Achievement> DeRef (this IEnumerable<AchievementRef> c)
	{
		foreach (var r in c)
			yield return r.DeRef();
	}
}
