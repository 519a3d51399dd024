// Stand-in for the device's local notification plug-in: keeps the scheduled notifications by id.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification {
	public enum NotificationExecuteMode { Inexact, Exact, ExactAndAllowWhileIdle }
	public record Scheduled(long delay, long repeat, string title, string message);
	public static readonly Dictionary<int, Scheduled> scheduled = new();

	/// <summary>
	/// Colour, sound, vibration, lights, icon and mode are ignored and nothing is posted, unlike
	/// the plug-in, which shows the notification.
	/// </summary>
	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode mode) =>
		Add(id, new Scheduled(delay, 0, title, message));

	public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon) =>
		Add(id, new Scheduled(delay, timeout, title, message));

	static void Add(int id, Scheduled n) {
		scheduled[id] = n;
		Console.WriteLine("[Notification] set " + id + " in " + n.delay + "s" + (n.repeat > 0 ? " every " + n.repeat + "s" : "") + ": " + n.message);
	}

	public static void CancelNotification(int id) {
		scheduled.Remove(id);
		Console.WriteLine("[Notification] cancel " + id);
	}
}
