/*
 * Keeps a table mapping keys to texts, loaded from a key=value file. A lookup returns the stored
 * text or records the given default. Save writes the whole table back to the file Load was given,
 * so Load must run first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MekmTranslator;

public static class MekmLanguages
{
    public static string Programname;
    private static string file;
    private static readonly Dictionary<string, string> texts = new();

    public static void Load(string path)
    {
        file = path;
        if (File.Exists(path))
            foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split(new[] { '=' }, 2)).Where(pair => pair.Length == 2))
                texts[pair[0]] = pair[1];
    }

    public static void Save() => File.WriteAllLines(file, texts.Select(t => t.Key + "=" + t.Value));

    /// <summary>
    /// A missing key stores its default, so the next Save writes it out.
    /// </summary>
    public static string GetText(string key, string defaultText) => texts.TryGetValue(key, out string text) ? text : texts[key] = defaultText;
}

public static class CommonTranslations
{
    /// <summary>
    /// The property name doubles as the lookup key.
    /// </summary>
    public static string GlobalExceptionExitString => MekmLanguages.GetText(nameof(GlobalExceptionExitString), "The program will be closed.");
    public static string GlobalExceptionExitButton => MekmLanguages.GetText(nameof(GlobalExceptionExitButton), "Exit");
}
