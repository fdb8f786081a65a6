/*
 * Reads one liquid handler's description from a Nini INI file. The scalar settings, the two
 * TPorts, the rinse station and the tray come from fixed sections. Every section named like a rack
 * becomes a RackType, stored by section name for later lookup.
 */
using System.Collections.Generic;
using System.IO;
using Nini.Config;
using Roboocyte2Tools.LiquidSetup;
using YAXLib;

namespace Roboocyte2Tools.GilsonAutomaticLiquidHandler
{
  public class GilsonALH
  {
    /// <summary>
    /// Keyed by config section name. Entries are only added here and never cleared, so calling
    /// ReadPropertiesFromCfgFile again keeps the racks from earlier calls.
    /// </summary>
    private IDictionary<string, RackType> applicableRacks;

    public string TypeName { get; private set; }
    public int LiquidHandlerID { get; private set; }
    public int PeristalticPumpID { get; private set; }
    public TPortType[] TPorts { get; private set; }
    public RinseStationType RinseStation { get; private set; }
    public TrayType Tray { get; private set; }
    public int NumberOfSlots { get; private set; }
    public int MaxPumpSpeed { get; private set; }

    /// <summary>
    /// Example: typeName "GX-271" gives the file GX-271.cfg inside pathToFolder.
    /// </summary>
    public static string GetCfgFileName(string typeName, string pathToFolder)
    {
      return Path.Combine(pathToFolder, GetCfgFileNameFromType(typeName));
    }

    private static string GetCfgFileNameFromType(string typeName)
    {
      return typeName + ".cfg";
    }

    public GilsonALH(string iniGilsonFileName)
    {
      applicableRacks = new Dictionary<string, RackType>();
      IniConfigSource configSource = new IniConfigSource(iniGilsonFileName);
      ReadPropertiesFromCfgFile(configSource);
    }

    public void ReadPropertiesFromCfgFile(IniConfigSource gilsonCfgFile)
    {
      TypeName = gilsonCfgFile.Configs["LiquidHandler"].GetString("GilsonType", "GX-271");
      NumberOfSlots = gilsonCfgFile.Configs["LiquidHandler"].GetInt("NumberOfSlots", 0);
      LiquidHandlerID = gilsonCfgFile.Configs["ID"].GetInt("LiquidHandlerID", 0);
      PeristalticPumpID = gilsonCfgFile.Configs["ID"].GetInt("PeristalticPumpID", 0);
      // TPortType is a struct, so the new array holds default values, and SetConfig on each
      // element changes that element in place.
      TPorts = new TPortType[2];
      TPorts[0].SetConfig(gilsonCfgFile.Configs["TPort 1"]);
      TPorts[1].SetConfig(gilsonCfgFile.Configs["TPort 2"]);
      RinseStation = new RinseStationType(gilsonCfgFile.Configs["RinseStation"]);
      Tray = new TrayType(gilsonCfgFile.Configs["Tray"]);
      MaxPumpSpeed = gilsonCfgFile.Configs["Pump"].GetInt("MaxPumpSpeed", 4800);

      // kick out all sections of the config file that are not describing one of the racks known to the patterns within the file:
      foreach (IConfig section in gilsonCfgFile.Configs)
      {
        // The pattern is unanchored, so any section name that contains Rack, optional whitespace
        // and digits, such as "Rack 3", is taken as a rack.
        if (RackType.rgxToDetectRackSection.IsMatch(section.Name))
        {
          this.applicableRacks[section.Name] = new RackType(section, section.Name);
        }
      }
    }

    public IList<string> GetNamesOfApplicableRacks()
    {
      return new List<string>(this.applicableRacks.Keys);
    }

    /// <summary>
    /// An unknown name yields null instead of throwing, but a null name still throws from the
    /// dictionary.
    /// </summary>
    public RackType GetRackDescription(string name)
    {
      try
      {
        return this.applicableRacks[name];
      }
      catch (KeyNotFoundException)
      {
        // ignore silently for now:
        return null;
      }
    }
  }
}
