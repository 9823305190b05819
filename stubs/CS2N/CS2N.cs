// Stand-in for CS2N, the online service the game signs in to, checks for newer versions and sends
// competition scores to. It can't be had here: this plain stand-in answers from memory, with no network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CS2N : Session
{
	public static bool showBadges = true;

	public class Download
	{
		public Version version;
		public string url;
	}

	// The versions the service has published.
	public static List<Download> downloads = new List<Download> {
		new Download { version = ProductInfo.current.version, url = "http://www.cs2n.org/downloads/rvw-" + ProductInfo.current.version } };

	// The best score sent for each competition in this run.
	static readonly Dictionary<string, float> bestScores = new Dictionary<string, float>();

	public static bool IsAvailable() { return true; }

	public override void Login(string username, string password, Action<LoginResult> callback)
	{
		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
			callback(LoginResult.ERROR_SEARCH);
			return;
		}
		user = username;
		callback(LoginResult.SUCCESS);
	}

	// Knows no full names: the user name stands for one.
	public override string GetUserFullName() { return user; }

	public void ListVersions(Action<List<Download>> callback)
	{
		callback(downloads.OrderByDescending(d => d.version).ToList());
	}

	public void GetDownloadUrl(Download download, Action<string> callback)
	{
		callback(download.url);
	}

	public void GetCompetitionScore(string competitionId, Action<float?> callback, Action<string> error)
	{
		float best;
		callback(bestScores.TryGetValue(competitionId, out best) ? best : (float?)null);
	}

	public void SendCompetitionScore(string competitionId, float score, Action<float> callback, Action<string> error)
	{
		float best;
		if (!bestScores.TryGetValue(competitionId, out best) || score > best)
			bestScores[competitionId] = best = score;
		callback(best);
	}

	public void OpenCompetitionSubmissionPage(string competitionId)
	{
		Application.OpenURL("http://www.cs2n.org/competitions/" + competitionId);
	}
}
