/*
 * Describes the contents of one rack well for XML serialization with YAXLib. It holds a well
 * number, a buffer name and a compound list that starts with three default CompoundInfo entries,
 * each carrying the default name, concentration and unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YAXLib;

namespace Roboocyte2Tools.LiquidSetup
{
  [YAXSerializableType(FieldsToSerialize = YAXSerializationFields.AttributedFieldsOnly)]
  public class WellCompoundInfo
  {
    [YAXSerializableField]
    public int Well { get; set; }
    [YAXSerializableField]
    public string BufferName { get; set; }
    [YAXCollection(YAXCollectionSerializationTypes.Recursive, SerializeSizeInAttribute = true,
     EachElementName = "CompoundInfo")]
    [YAXSerializableField]
    public List<CompoundInfo> Compounds { get; set; }

    /// <summary>
    /// The fixed count of compounds that can be attached to a valve. Later it may be adaptable/configurable.
    /// </summary>
    public static readonly int MaximalCountOfCompounds = 3;

    public static readonly string DefaultBufferName = "empty";

    public int Count { get { return Compounds.Count; } }
    public CompoundInfo this[int index]
    {
      get
      {
        // Reading past the end returns a new default CompoundInfo that is never added to the list.
        // With the default three entries, index 3 gives such a detached object.
        if (Compounds.Count <= index)
          return new CompoundInfo();
        else
          return Compounds[index];
      }
      set
      {
        if (value != null)
          Compounds[index] = value;
      }
    }

    public WellCompoundInfo()
    {
      Well = 0;  // falls noch nicht gesetzt
      BufferName = DefaultBufferName;
      Compounds = new List<CompoundInfo>();
      for (int i = 0; i < MaximalCountOfCompounds; i++)
      {
        Compounds.Add(new CompoundInfo());
      }
    }

    public void ClearWellCompounds()
    {
      BufferName = DefaultBufferName;
      // Clears each CompoundInfo in place, so the list keeps its count.
      foreach (CompoundInfo compound in Compounds)
      {
        compound.Clear();
      }
    }
  }
}
