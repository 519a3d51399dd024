// Stand-in for Google Play Games (sign-in, achievements, leaderboards): signs in at once, keeps what is reported.
using System;
using System.Collections.Generic;

namespace GooglePlayGames;

public class PlayGamesPlatform {
	public static PlayGamesPlatform Instance { get; } = new();
	public bool signedIn;
	public readonly HashSet<string> unlocked = new();
	public readonly Dictionary<string, int> steps = new();
	public readonly Dictionary<string, long> scores = new();

	public static void Activate() => Console.WriteLine("[PlayGames] activate");

	/// <summary>
	/// Sign-in here always succeeds and calls back at once, unlike Play Games, where sign-in can
	/// fail or answer later.
	/// </summary>
	public void Authenticate(Action<bool> callback) { signedIn = true; Console.WriteLine("[PlayGames] sign in"); callback(true); }
	public void SignOut() { signedIn = false; Console.WriteLine("[PlayGames] sign out"); }

	// As the real service: while signed out a report fails and nothing is kept.
	void Done(string what, Action<bool> callback) {
		Console.WriteLine("[PlayGames] " + what + (signedIn ? "" : " failed: not signed in"));
		callback(signedIn);
	}

	public void ReportProgress(string id, double progress, Action<bool> callback) {
		if (signedIn) unlocked.Add(id);
		Done("unlock " + id, callback);
	}

	public void IncrementAchievement(string id, int n, Action<bool> callback) {
		if (signedIn) steps[id] = steps.GetValueOrDefault(id) + n;
		Done("increment " + id + " +" + n, callback);
	}

	public void ReportScore(long score, string board, Action<bool> callback) {
		if (signedIn) scores[board] = score;
		Done("score " + board + " " + score, callback);
	}

	public void ShowAchievementsUI() => Console.WriteLine("[PlayGames] show achievements");
	public void ShowLeaderboardUI() => Console.WriteLine("[PlayGames] show leaderboard");
}
