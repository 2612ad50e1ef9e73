// Stand-in for the BepInEx mod loader's config file: reads `[section]` / `key = value` lines and
// saves every bound entry with its description, so a player can edit it between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BepInEx.Configuration;

public class ConfigFile
{
    private readonly string _path;
    private readonly Dictionary<(string, string), string> _read = new();
    private readonly List<(string Section, string Key, ConfigDescription Description, Func<object> Value)> _entries = new();

    public ConfigFile(string path)
    {
        _path = path;
        if (!File.Exists(path))
        {
            return;
        }

        var section = "";
        foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()))
        {
            var eq = line.IndexOf('=');
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                section = line.Substring(1, line.Length - 2);
            }
            else if (eq > 0 && !line.StartsWith("#"))
            {
                _read[(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
            }
        }
    }

    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
        Bind(section, key, defaultValue, new ConfigDescription(description));

    /// <summary>
    /// Binding the same section and key twice adds a second entry in this stub, and the file then
    /// lists it twice; BepInEx instead hands back the entry already bound under that key.
    /// </summary>
    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription description)
    {
        var entry = new ConfigEntry<T>(description) { Value = defaultValue };
        if (_read.TryGetValue((section, key), out var text))
        {
            try
            {
                entry.Value = (T)(typeof(T).IsEnum
                    ? Enum.Parse(typeof(T), text, true)
                    : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture));
            }
            catch (SystemException)
            {
                // A value that cannot be read keeps the default.
            }
        }

        _entries.Add((section, key, description, () => entry.Value));
        Save();
        return entry;
    }

    private void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_path));
        using var writer = new StreamWriter(_path);
        string section = null;
        foreach (var entry in _entries)
        {
            if (entry.Section != section)
            {
                section = entry.Section;
                writer.WriteLine($"[{section}]");
            }

            writer.WriteLine($"## {entry.Description.Description}");
            writer.WriteLine($"{entry.Key} = {Convert.ToString(entry.Value(), CultureInfo.InvariantCulture)}");
            writer.WriteLine();
        }
    }
}

public class ConfigEntry<T>(ConfigDescription description)
{
    private T _value;

    public T Value
    {
        get => _value;
        set => _value = description.AcceptableValues is AcceptableValueRange<T> range ? range.Clamp(value) : value;
    }
}

public class ConfigDescription(string description, object acceptableValues = null)
{
    public string Description { get; } = description;
    public object AcceptableValues { get; } = acceptableValues;
}

/// <summary>
/// This stub accepts a minimum above the maximum, where BepInEx throws on it.
/// </summary>
public class AcceptableValueRange<T>(T min, T max)
{
    public T Clamp(T value) =>
        Comparer<T>.Default.Compare(value, min) < 0 ? min : Comparer<T>.Default.Compare(value, max) > 0 ? max : value;
}
