/*
 * Defines a credits asset built in the editor and turns it into one rich-text string.
 * GetAllCredits joins each section's GetCredits output in a fixed order. Each section can sort its
 * entries by name, skips null entries and writes one line per entry. Localization entries add a
 * language name looked up through LocalizationManager, and asset entries add a smaller italic link
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[CreateAssetMenu(fileName = "NewCreditsData", menuName = "GolfPeaks/New Credits Data", order = 3)]
public class CreditsData : ScriptableObject
{
	public CreditsSection Developers = null;
	public CreditsSection Music = null;
	public CreditsSection Sound = null;
	public CreditsSection Tools = null;
	public CreditsSection AdditionalProduction = null;
	public CreditsSection AdditionalArt = null;
	public CreditsSection PromoArt = null;
	public LocalizationCreditsSection Localization = null;
	public CreditsSection Testers = null;
	public CreditsSection Special = null;
	public CreditsSection Cats = null;
	public AssetsCreditsSection Assets = null;

	public CreditsEntry AndYou = null;

	public const string ITALICS_START = "<i>";
	public const string ITALICS_END = "</i>";

	/// <summary>
	/// Sections are joined with no separators or headings. Every section field must be assigned,
	/// because each one is dereferenced directly.
	/// </summary>
	public string GetAllCredits()
	{
		StringBuilder Builder = new StringBuilder();

		Builder.Append(Developers.GetCredits());
		Builder.Append(Music.GetCredits());
		Builder.Append(Sound.GetCredits());
		Builder.Append(Tools.GetCredits());
		Builder.Append(AdditionalProduction.GetCredits());
		Builder.Append(AdditionalArt.GetCredits());
		Builder.Append(PromoArt.GetCredits());
		Builder.Append(Localization.GetCredits());
		Builder.Append(Testers.GetCredits());
		Builder.Append(Special.GetCredits());
		Builder.Append(Cats.GetCredits());
		Builder.Append(Assets.GetCredits());

		return Builder.ToString();
	}
}

[Serializable]
public abstract class ACreditsSection
{
	public string SectionKey = null;
	public bool SortAlphabetically;

	public abstract string GetCredits();
}

[Serializable]
public class CreditsSection : ACreditsSection
{
	public List<CreditsEntry> Credits = null;

	public override string GetCredits()
	{
		List<CreditsEntry> sortedCredits = Credits;

		// OrderBy returns a new list sorted by Name, so the serialized Credits list keeps its
		// inspector order.
		if (SortAlphabetically)
		{
			sortedCredits = sortedCredits.OrderBy(x => x.Name).ToList();
		}

		StringBuilder Builder = new StringBuilder();

		// Null entries are skipped and produce no line.
		for (int i = 0; i < sortedCredits.Count; i++)
		{
			CreditsEntry entry = sortedCredits[i];

			if (entry != null)
			{
				Builder.AppendLine(entry.Name);
			}
		}

		return Builder.ToString();
	}
}

[Serializable]
public class LocalizationCreditsSection : ACreditsSection
{
	public List<LocalizationCreditsEntry> Credits = null;

	/// <summary>
	/// Key looked up in the dictionary returned for the entry's LanguageKey.
	/// </summary>
	private const string LANGUAGE_NAME_KEY = "language_name_en";

	public override string GetCredits()
	{
		List<LocalizationCreditsEntry> sortedCredits = Credits;

		if (SortAlphabetically)
		{
			sortedCredits = sortedCredits.OrderBy(x => x.Name).ToList();
		}

		StringBuilder Builder = new StringBuilder();

		for (int i = 0; i < sortedCredits.Count; i++)
		{
			LocalizationCreditsEntry entry = sortedCredits[i];

			if (entry != null)
			{
				Builder.Append(entry.Name);
				if (!string.IsNullOrEmpty(entry.LanguageKey))
				{
					// If the language is not found, the name stays empty. If the key is missing,
					// TryGetValue sets it to null, which AppendFormat writes as nothing. Either
					// way the line ends as " - <i></i>".
					string languageName = string.Empty;

					Dictionary<string, string> language = LocalizationManager.GetLanguage(entry.LanguageKey);
					if (language != null)
					{
						language.TryGetValue(LANGUAGE_NAME_KEY, out languageName);
					}

					// For example, name X with language name Y gives "X - <i>Y</i>" followed by a
					// newline.
					Builder.AppendFormat(" - {0}{1}{2}\n", CreditsData.ITALICS_START, languageName, CreditsData.ITALICS_END);
				}
				else
				{
					// Entries without a language key get just their name and a line break.
					Builder.AppendLine();
				}
			}
		}

		return Builder.ToString();
	}
}

[Serializable]
public class AssetsCreditsSection : ACreditsSection
{
	public List<AssetCreditsEntry> Credits = null;

	private const string LINE_HEIGHT_START = "<line-height=50%>";
	private const string LINE_HEIGHT_END = "</line-height>";

	private const string SIZE_START = "<size=70%>";
	private const string SIZE_END = "</size>";

	public override string GetCredits()
	{
		List<AssetCreditsEntry> sortedCredits = Credits;

		if (SortAlphabetically)
		{
			sortedCredits = sortedCredits.OrderBy(x => x.Name).ToList();
		}

		StringBuilder Builder = new StringBuilder();

		for (int i = 0; i < sortedCredits.Count; i++)
		{
			AssetCreditsEntry entry = sortedCredits[i];

			if (entry != null)
			{
				// Each entry is wrapped in a 50% line-height tag. With link L, entry P becomes
				// "<line-height=50%>P\n<size=70%>(<i>L</i> )</size></line-height>" followed by a
				// newline.
				Builder.Append(LINE_HEIGHT_START);
				Builder.Append(entry.Name);
				if (!string.IsNullOrEmpty(entry.AssetLink))
				{
					Builder.AppendFormat("\n{0}({1}{2}{3} ){4}", SIZE_START, CreditsData.ITALICS_START, entry.AssetLink, CreditsData.ITALICS_END, SIZE_END);
				}
				Builder.AppendLine(LINE_HEIGHT_END);
			}
		}

		return Builder.ToString();
	}
}

[Serializable]
public class CreditsEntry
{
	public string Name;
}

[Serializable]
public class AssetCreditsEntry : CreditsEntry
{
	public string AssetLink;
}

[Serializable]
public class LocalizationCreditsEntry : CreditsEntry
{
	/// <summary>
	/// Key passed to LocalizationManager.GetLanguage; null or empty means no language suffix is
	/// added.
	/// </summary>
	public string LanguageKey = null;
}
