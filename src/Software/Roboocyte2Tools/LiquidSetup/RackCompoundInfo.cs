using System.Collections.Generic;
using YAXLib;
using Roboocyte2Tools.GilsonAutomaticLiquidHandler;

namespace Roboocyte2Tools.LiquidSetup
{
  /// <summary>
  /// This is the configuration class of a rack. There is a structure indicated by
  /// - rows, columns
  /// - all the wells are stored as WellCompoundInfo 
  /// - each WellCompoundInfo has a Well nr. So that the configuration can be loaded in runtime too.
  /// </summary>
  [YAXSerializableType(FieldsToSerialize = YAXSerializationFields.AttributedFieldsOnly)]
  public class RackCompoundInfo
  {
    [YAXSerializableField]
    public string RackName { get; set; }
    [YAXSerializableField]
    public int Rows { get; set; }
    [YAXSerializableField]
    public int Columns { get; set; }

    /// <summary>
    /// Computed from Rows and Columns. After loading a file it can differ from Count, which is the
    /// actual list length.
    /// </summary>
    public int NumberOfTubes { get { return Rows * Columns; } }

    [YAXSerializableField]
    [YAXCollection(YAXCollectionSerializationTypes.Recursive, 
        SerializeSizeInAttribute = true, EachElementName = "WellCompoundInfo")]
    public List<WellCompoundInfo> WellCompounds { get; set; }

    public WellCompoundInfo this[int index] { get { return WellCompounds[index]; } }
    /// <summary>
    /// Zero-based row x and column y, in row-major order. Example: with 12 columns, [1, 2] is index
    /// 14, which is well number 15.
    /// </summary>
    public WellCompoundInfo this[int x, int y]
    {
      get
      {
        int index = x * this.Columns + y;
        return WellCompounds[index];
      }
    }

    public int Count { get { return WellCompounds.Count; } }

    /// <summary>
    /// Leaves the well list empty. Only the RackType constructor creates the wells.
    /// </summary>
    public RackCompoundInfo()
    {
      RackName = string.Empty;
      Rows = 0;
      Columns = 0;
      WellCompounds = new List<WellCompoundInfo>();
    }

    public RackCompoundInfo(RackType rackType)
      : this()
    {
      RackName = rackType.Name;
      Rows = rackType.Rows;
      Columns = rackType.Columns;
      // Wells are numbered 1..Rows*Columns in list order. GetConfigurationForWellNumber relies on
      // that order.
      for (int i = 0; i < Rows * Columns; i++)
      {
        WellCompoundInfo wellCompound = new WellCompoundInfo();
        wellCompound.Well = i + 1;
        WellCompounds.Add(wellCompound);
      }
    }

    /// <summary>
    /// Well numbers start at 1, so well 1 is index 0. Numbers below 1 or above Count throw.
    /// </summary>
    public WellCompoundInfo GetConfigurationForWellNumber(int wellNumber)
    {
      return this.WellCompounds[wellNumber - 1];
    }

    /// <summary>
    /// Sets the configuration list to an empty string of WellCompoundInfo objects
    /// </summary>
    public void ClearWellConfigurationLists()
    {
      foreach (WellCompoundInfo wellCompoundInfo in WellCompounds)
      {
        wellCompoundInfo.ClearWellCompounds();
      }
    }

  }

}
