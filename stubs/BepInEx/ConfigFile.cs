// A stand-in for the BepInEx mod loader's config file: sections of "key = value" lines, each after its
// description.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BepInEx.Configuration;

public class ConfigFile
{
    readonly string path;
    // What the user wrote, by "section.key", read once so that each Bind still finds it after the file is rewritten.
    readonly Dictionary<string, string> written = [];
    readonly List<(string Section, string Key, string Description, Func<object> Value)> entries = [];

    public ConfigFile(string path)
    {
        this.path = path;
        string section = "";
        foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : [])
        {
            string l = line.Trim();
            if (l.StartsWith('['))
                section = l.Trim('[', ']');
            else if (!l.StartsWith('#') && l.Contains('='))
                written[section + "." + l[..l.IndexOf('=')].Trim()] = l[(l.IndexOf('=') + 1)..].Trim();
        }
    }

    /// <summary>
    /// The file is written again with every entry bound so far, so a user finds each one there.
    /// </summary>
    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
    {
        ConfigEntry<T> entry = new() { Value = defaultValue };
        if (written.TryGetValue(section + "." + key, out string value))
            entry.Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);

        entries.Add((section, key, description, () => entry.Value));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, entries.GroupBy(e => e.Section).SelectMany(g => g.SelectMany(e =>
            new[] { "", "## " + e.Description, $"{e.Key} = {e.Value()}" }).Prepend($"[{g.Key}]")));
        return entry;
    }
}

public class ConfigEntry<T>
{
    public T Value { get; set; }
}
