/*
 * Local accounts live in PlayerPrefs under keys of the form LocalUser.username.field. NewUser
 * stores the password's SHA-256 as hex, along with the section and the full name. Login checks the
 * hash, sets user and adds the comma-separated badge list to passed. Keep writes passed back, and
 * EarnAchievement calls it after each new badge.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// Accounts of this computer; they and their passed badges are kept in PlayerPrefs.
public class LocalSession : Session
{
	public static bool IsAvailable() { return true; }

	static string Key(string username, string field) { return "LocalUser." + username + "." + field; }

	static string Hash(string password)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
	}

	public LoginResult NewUser(string username, string password, string section, string firstName, string lastName)
	{
		// A username that is already taken returns ERROR_SEARCH and leaves its record as it was.
		if (PlayerPrefs.HasKey(Key(username, "password")))
			return LoginResult.ERROR_SEARCH;
		PlayerPrefs.SetString(Key(username, "password"), Hash(password));
		PlayerPrefs.SetString(Key(username, "section"), section);
		PlayerPrefs.SetString(Key(username, "name"), firstName + " " + lastName);
		return LoginResult.SUCCESS;
	}

	public override void Login(string username, string password, Action<LoginResult> callback)
	{
		// A user with no record reads as null, which no hash equals, so it fails the same way a
		// wrong password does.
		if (PlayerPrefs.GetString(Key(username, "password"), null) != Hash(password)) {
			callback(LoginResult.ERROR_SEARCH);
			return;
		}
		user = username;
		passed.UnionWith(PlayerPrefs.GetString(Key(user, "badges")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
		callback(LoginResult.SUCCESS);
	}

	public override string GetUserFullName() { return PlayerPrefs.GetString(Key(user, "name")); }

	protected override void Keep()
	{
		PlayerPrefs.SetString(Key(user, "badges"), string.Join(",", passed));
	}
}
