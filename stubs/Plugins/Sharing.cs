// Stand-in for the Java sharing plug-in, reached through AndroidJavaClass: keeps what is shared.
using System;
using System.Collections.Generic;
using System.IO;

namespace net.agasper.unitysharingplugin;

public class Sharing {
	public record Shared(string title, string text, bool withImage);
	public static readonly List<Shared> shared = new();

	public static string GetImagePath() {
		string path = Path.Combine(Path.GetTempPath(), "screenshot.png");
		Console.WriteLine("[Share] image path " + path);
		return path;
	}

	/// <summary>
	/// Only records the share; the plug-in opens the device's share sheet.
	/// </summary>
	public static void Share(string title, string text, int withImage) {
		shared.Add(new Shared(title, text, withImage != 0));
		Console.WriteLine("[Share] " + title + ": " + text + (withImage != 0 ? " (with image)" : ""));
	}
}
