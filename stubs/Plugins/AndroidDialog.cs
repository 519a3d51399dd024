// Stand-in for the native Android dialog plug-in: keeps each dialog shown.
using System;
using System.Collections.Generic;

public class AndroidDialog {
	public static readonly List<AndroidDialog> shown = new();
	public string title, message, yes, no, urlString;

	public static AndroidDialog Create(string title, string message, string yes, string no) {
		var d = new AndroidDialog { title = title, message = message, yes = yes, no = no };
		shown.Add(d);
		Console.WriteLine("[Dialog] " + title + ": " + message + " [" + yes + "] [" + no + "]");
		return d;
	}
}
