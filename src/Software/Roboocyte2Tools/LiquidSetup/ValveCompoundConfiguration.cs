using System;
using System.Collections.Generic;
using System.Windows.Forms;
using YAXLib;

namespace Roboocyte2Tools.LiquidSetup
{
  /// <summary>
  /// Always starts with MaximalCountOfValves entries numbered from 1, each holding default
  /// compounds.
  /// </summary>
  [YAXSerializableType(FieldsToSerialize = YAXSerializationFields.AttributedFieldsOnly)]
  public class ValveCompoundConfiguration : ICompoundConfiguration
  {
    public static readonly string DefinedFileExtension = "r2vc";

    public static readonly int CurrentFileVersion = 1;

    /// <summary>
    /// The valve position count starts with 1, that is...
    /// their have been 4 different valve position for wozl_auto.exe in the first version of
    /// Roboocyte2 software.
    /// </summary>
    public static readonly int VALVE_OFF_BY_ONE = 1;

    /// <summary>
    /// Maximal count of valve positions of the valve for chemicals
    /// </summary>
    public static readonly int MaximalCountOfValves = 12;

    [YAXSerializableField]
    public string Name { get; set; }
    [YAXSerializableField]
    public string ProgramName { get; set; }
    [YAXSerializableField]
    public string ProgramVersion { get; set; }
    [YAXSerializableField]
    public int FileVersion { get; set; }
    [YAXSerializableField]
    public DateTime Date { get; set; }

    public int CurrentlyUsedFileVersion { get { return CurrentFileVersion; } }

    public Type CompoundConfigurationType { get { return typeof(ValveCompoundConfiguration); } }

    public string FileExtension { get { return DefinedFileExtension; } }
    /// <summary>
    /// Private, but serialized through its attribute. Callers reach entries only through the
    /// indexer and GetConfigurationForValveNumber.
    /// </summary>
    [YAXSerializableField]
    [YAXCollection(YAXCollectionSerializationTypes.Recursive, 
        EachElementName = "ValveCompoundConfiguration", SerializeSizeInAttribute = true)]
    private List<ValveCompoundInfo> ValveConfigurations { get; set; }

    /// <summary>
    /// Gets the valve configuration for the given list index.
    /// 
    /// WARNING: please use the method GetConfigurationForValveNumber instead of this property!
    /// </summary>
    /// <param name="index">
    /// A zero based index into the list of valve configurations.
    /// </param>
    /// <returns>ValveCompoundInfo corresponding to the given index</returns>
    [YAXDontSerialize]
    public ValveCompoundInfo this[int index]
    {
      get
      {
        return ValveConfigurations[index];
      }
    }

    public ValveCompoundConfiguration()
    {
      Name = string.Empty;
      ProgramName = string.Empty;
      ProgramVersion = string.Empty;
      FileVersion = CurrentFileVersion;
      Date = DateTime.Now;
      ValveConfigurations = new List<ValveCompoundInfo>();
      for (int i = 0; i < MaximalCountOfValves; i++)
      {
        ValveCompoundInfo valveInfo = new ValveCompoundInfo();
        // WARNING: the valve position starts with 1 here!!!!
        valveInfo.Valve = i + VALVE_OFF_BY_ONE;
        ValveConfigurations.Add(valveInfo);
      }
    }

    /// <summary>
    /// Returns the valve configuration for the given valve number or null for valve number 0.
    /// </summary>
    /// <param name="valveNumber"></param>
    /// <returns></returns>
    public ValveCompoundInfo GetConfigurationForValveNumber(int valveNumber)
    {
      if (valveNumber == 0)
        return null;
      // Valve numbers 1..12 map to indexes 0..11. Any other number besides 0 throws.
      return ValveConfigurations[valveNumber - VALVE_OFF_BY_ONE];
    }

    /// <summary>
    /// Sets the valve configuration list to an empty string of WellCompoundInfo objects
    /// </summary>
    public void ClearValveConfigurationLists()
    {
      // Clears each valve in place. Valve numbers and the list length stay the same.
      foreach (ValveCompoundInfo valveInfo in ValveConfigurations)
      {
        valveInfo.ClearValveList();
      }
    }
  }
}
