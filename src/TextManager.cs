using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The English text table (Resources/texts.txt, one "key=text" a line), read on first use.
/// </summary>
public static class TextManager
{
	private static Dictionary<string, string> texts;

	public static string GetText(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			foreach (string line in ((TextAsset)Resources.Load("texts")).text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
				{
					texts[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r');
				}
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
