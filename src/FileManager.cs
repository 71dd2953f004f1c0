using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the game's data files from the streaming assets: the language files and the boss names.
/// </summary>
public class FileManager : Manager
{
    private string[] bossNamePrefixes;
    private string[] bossNameSuffixes;

    /// <summary>
    /// One entry per language file, in the form Languages\english.xml on every platform.
    /// </summary>
    public string[] LanguageFilePaths
    {
        get
        {
            return Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "Languages"), "*.xml")
                .Select(path => "Languages\\" + Path.GetFileName(path)).OrderBy(path => path).ToArray();
        }
    }

    public string[] BossNamePrefixes { get { return bossNamePrefixes ??= ReadLines("prefixes.txt"); } }
    public string[] BossNameSuffixes { get { return bossNameSuffixes ??= ReadLines("suffixes.txt"); } }

    public bool IsLanguageSupported(string lang)
    {
        return LanguageFilePaths.Any(path => string.Equals(path, "Languages\\" + lang + ".xml", System.StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The text at the key's path (e.g. "$survival/survivalWave") in the current language's file,
    /// or the key itself when the file has no such text.
    /// </summary>
    public string GetLocalizedString(string key)
    {
        var document = new XmlDocument();
        document.Load(Path.Combine(Application.streamingAssetsPath, "Languages", Game.Language + ".xml"));
        XmlNode node = document.DocumentElement.SelectSingleNode(key.TrimStart('$'));
        return node != null ? node.InnerText : key;
    }

    private static string[] ReadLines(string fileName)
    {
        return File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "BossNames", fileName))
            .Where(line => line.Trim().Length > 0).ToArray();
    }
}
