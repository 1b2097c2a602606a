using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The program's translations, read on first use from StreamingAssets/Translations.tsv: one line
/// per key, "key TAB German TAB English" ("\n" in a text is a line break; lines starting with # and
/// empty lines are skipped). A key missing from the file is shown as itself.
/// </summary>
public class Loca : SingletonComponentSelf<Loca>
{
    public const string FILE_NAME = "Translations.tsv";

    private static Dictionary<string, string[]> texts;
    private static int column = LOCA_LANG.EN_US;

    public static string Translate(string key, params TranslateOption[] options)
    {
        if (texts == null)
        {
            Load();
        }
        string[] text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text[column];
        }
        return key;
    }

    private static void Load()
    {
        Dictionary<string, string[]> loaded = new Dictionary<string, string[]>();
        foreach (string line in File.ReadAllLines(Application.dataPath + "/StreamingAssets/" + FILE_NAME))
        {
            string[] fields = line.Split('\t');
            if (fields.Length == 3 && !line.StartsWith("#"))
            {
                loaded[fields[0]] = new string[] { fields[1].Replace("\\n", "\n"), fields[2].Replace("\\n", "\n") };
            }
        }
        texts = loaded;
    }

    public string TranslateItem(string key, params TranslateOption[] options)
    {
        return Translate(key, options);
    }

    public void SetLanguage(string language)
    {
        column = language == "de-DE" ? LOCA_LANG.DE_DE : LOCA_LANG.EN_US;
    }

    public void TranslateAllExistingLabelsInScene()
    {
        foreach (LocaLabel label in FindObjectsOfType<LocaLabel>())
        {
            label.Translate();
        }
    }
}
