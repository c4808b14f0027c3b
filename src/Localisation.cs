using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Hands out the game's texts in the current language and switches between the supported
/// languages. The texts come from Data/Localisation.tsv, shipped beside the game: a header line
/// "id", then one column per SupportedLanguages name, and one id a line, tab-separated, with "\n"
/// standing for a line break. An id missing from the table comes back as the id itself.
/// </summary>
public class Localisation : MonoBehaviour
{
    public delegate void UpdateLocalisation();

    /// <summary>
    /// Raised after the language changes, so texts already on screen can be set again.
    /// </summary>
    public event UpdateLocalisation OnUpdateLocalisation;

    private const string FILE_NAME = "Localisation.tsv";
    private const string LANGUAGE_KEY = "Language";

    /// <summary>
    /// Every id with its text per language, indexed by SupportedLanguages. Read once, on first use.
    /// </summary>
    private static readonly Dictionary<string, string[]> texts = ReadTexts();

    private static Localisation current;

    /// <summary>
    /// Other components' Awakes ask for it before this one's Awake may have run, so until then
    /// the scene's Localisation is looked up.
    /// </summary>
    public static Localisation instance
    {
        get
        {
            if (current == null)
            {
                Localisation found = FindObjectOfType<Localisation>();
                if (found != null)
                {
                    current = found;
                }
            }
            return current;
        }
    }

    /// <summary>
    /// The chosen language, kept in the player prefs; English until one is chosen.
    /// </summary>
    public SupportedLanguages currentLanguage { get; private set; }

    private void Awake()
    {
        current = this;
        currentLanguage = (SupportedLanguages)PlayerPrefs.GetInt(LANGUAGE_KEY, 0);
    }

    public string GetText(string id)
    {
        string[] row;
        if (id != null && texts.TryGetValue(id, out row))
        {
            return row[(int)currentLanguage];
        }
        return id;
    }

    /// <summary>
    /// Called by the buttons of the settings' languages panel with a SupportedLanguages value
    /// (0 EN, 1 FR, 2 SCH). Every text that follows the language is set again.
    /// </summary>
    public void SetLanguage(int newLanguage)
    {
        SFXManager.instance.PlayMenuButton();
        currentLanguage = (SupportedLanguages)newLanguage;
        PlayerPrefs.SetInt(LANGUAGE_KEY, newLanguage);

        if (OnUpdateLocalisation != null)
        {
            OnUpdateLocalisation();
        }
    }

    private static Dictionary<string, string[]> ReadTexts()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Data", FILE_NAME);
        string[] lines = File.ReadAllLines(path, Encoding.UTF8);

        // Finds each language's column by its name in the header.
        string[] header = lines[0].Split('\t');
        string[] languageNames = Enum.GetNames(typeof(SupportedLanguages));
        int[] columns = new int[languageNames.Length];
        for (int i = 0; i < languageNames.Length; i++)
        {
            columns[i] = Array.IndexOf(header, languageNames[i]);
        }

        var table = new Dictionary<string, string[]>();
        for (int l = 1; l < lines.Length; l++)
        {
            if (lines[l].Length == 0)
            {
                continue;
            }
            string[] cells = lines[l].Split('\t');
            string[] row = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                row[i] = cells[columns[i]].Replace("\\n", "\n");
            }
            table[cells[0]] = row;
        }
        return table;
    }
}
