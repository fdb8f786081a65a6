using System;
using System.Collections.Generic;
using System.Linq;
using YAXLib;

namespace Roboocyte2Tools.LiquidSetup
{
  [YAXSerializableType(FieldsToSerialize = YAXSerializationFields.AttributedFieldsOnly)]
  public class ValveCompoundInfo
  {
    [YAXSerializableField]
    public int Valve { get; set; }
    [YAXSerializableField]
    public string BufferName { get; set; }
    [YAXSerializableField]
    [YAXCollection(YAXCollectionSerializationTypes.Recursive,
        EachElementName = "CompoundInfo", SerializeSizeInAttribute = true)]
    public List<CompoundInfo> Compounds { get; set; }

    /// <summary>
    /// The fixed count of Compounds that can be attached to a Valve. Later it may be adaptable or
    /// configurable.
    /// </summary>
    public static readonly int MaximalCountOfCompounds = 3;
    /// <summary>
    /// The name of the Buffer that is belonging to the Valve in the starting configuration.
    /// </summary>
    public static readonly string DefaultBufferName = "empty";

    public int Count { get { return Compounds.Count; } }
    public CompoundInfo this[int index]
    {
      get
      {
        // An index past the end gives a new default compound that is not stored, so changes to it
        // are lost. Negative indexes throw.
        if (Compounds.Count <= index)
          return new CompoundInfo();
        else
          return Compounds[index];
      }
      set
      {
        // Null is ignored. Setting past the end throws, because the list never grows here.
        if (value != null)
          Compounds[index] = value;
      }
    }

    public ValveCompoundInfo()
    {
      // Stays 0 until ValveCompoundConfiguration assigns the valve number.
      Valve = 0;  // falls noch nicht gesetzt
      BufferName = DefaultBufferName;
      Compounds = new List<CompoundInfo>();
      // The count of 3 is applied only here. A list loaded from a file may hold a different
      // number.
      for (int i = 0; i < MaximalCountOfCompounds; i++)
      {
        Compounds.Add(new CompoundInfo());
      }
    }

    public void ClearValveList()
    {
      BufferName = DefaultBufferName;
      foreach (CompoundInfo compound in Compounds)
      {
        compound.Clear();
      }
    }
  }
}
