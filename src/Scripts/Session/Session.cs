using System;
using System.Collections.Generic;
using System.Linq;

// Who is playing, and which of the product's badges they have passed.
public abstract class Session
{
	public static Session current = new NullSession();

	public event Action<Achievement> AchievementEarned;

	protected string user;
	protected readonly HashSet<string> passed = new HashSet<string>();

	public virtual bool IsOnline() { return user != null; }

	public virtual void Login(string username, string password, Action<LoginResult> callback)
	{
		callback(LoginResult.ERROR_NO_ACCESS);
	}

	public virtual string GetUserFullName() { return string.Empty; }

	public IEnumerable<Achievement> GetAchievements()
	{
		return ProductInfo.current.achievements.Select(b => new Achievement(b.slug, b.name, b.description,
			passed.Contains(b.slug), new ResourceImage { src = b.icon }));
	}

	public Achievement GetAchievementInfo(string slug)
	{
		return GetAchievements().FirstOrDefault(a => a.slug == slug);
	}

	public void EarnAchievement(string slug)
	{
		if (!passed.Add(slug))
			return;
		Keep();
		if (AchievementEarned != null)
			AchievementEarned(GetAchievementInfo(slug));
	}

	// Keeps the passed badges beyond this session object.
	protected virtual void Keep() { }
}

// No one signed in.
public class NullSession : Session { }

// Plays without an account; its badges last as long as the session.
public class GuestSession : Session
{
	public override bool IsOnline() { return true; }
}
