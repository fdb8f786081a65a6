// Stand-in for the outside library Nini (namespace Nini.Config), which no registry here serves.
// It holds only the members that Roboocyte2Tools calls, written here from those callers:
// an INI file reader whose sections are read by key as strings or integers.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Nini.Config
{
  /// <summary>
  /// One section of a configuration source: its name and the values of its keys.
  /// </summary>
  public interface IConfig
  {
    string Name { get; }
    string GetString(string key, string defaultValue);
    int GetInt(string key, int defaultValue);
  }

  /// <summary>
  /// A section of an INI file.
  /// </summary>
  public class IniConfig : IConfig
  {
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public string Name { get; private set; }

    public IniConfig(string name)
    {
      Name = name;
    }

    public void Set(string key, string value)
    {
      values[key] = value;
    }

    public string GetString(string key, string defaultValue)
    {
      string value;
      return values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public int GetInt(string key, int defaultValue)
    {
      string value = GetString(key, null);
      return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
    }
  }

  /// <summary>
  /// The sections of a configuration source in the order of the file, found by name.
  /// </summary>
  public class ConfigCollection : IEnumerable<IConfig>
  {
    private readonly List<IConfig> configs = new List<IConfig>();

    /// <summary>
    /// The section of the given name, or null where the source has none.
    /// </summary>
    public IConfig this[string configName]
    {
      get { return configs.Find(config => config.Name == configName); }
    }

    public void Add(IConfig config)
    {
      configs.Add(config);
    }

    public IEnumerator<IConfig> GetEnumerator()
    {
      return configs.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }

  /// <summary>
  /// Reads an INI file: "[Section]" lines, "key = value" lines below them, and comment lines that start with ';' or '#'.
  /// </summary>
  public class IniConfigSource
  {
    public ConfigCollection Configs { get; private set; }

    public IniConfigSource(string fileName)
    {
      Configs = new ConfigCollection();
      IniConfig section = null;
      foreach (string fileLine in File.ReadAllLines(fileName))
      {
        string line = fileLine.Trim();
        int equalSign = line.IndexOf('=');
        if (line.StartsWith("[") && line.EndsWith("]"))
        {
          section = new IniConfig(line.Substring(1, line.Length - 2).Trim());
          Configs.Add(section);
        }
        else if (section != null && equalSign > 0 && !line.StartsWith(";") && !line.StartsWith("#"))
        {
          section.Set(line.Substring(0, equalSign).Trim(), line.Substring(equalSign + 1).Trim());
        }
      }
    }
  }
}
