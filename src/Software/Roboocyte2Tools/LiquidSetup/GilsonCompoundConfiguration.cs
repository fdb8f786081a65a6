using System;
using System.Collections.Generic;
using YAXLib;
using System.Linq;

namespace Roboocyte2Tools.LiquidSetup
{
  /// <summary>
  /// Only attributed members are written, so the computed properties below stay out of the file.
  /// </summary>
  [YAXSerializableType(FieldsToSerialize = YAXSerializationFields.AttributedFieldsOnly)]
  public class GilsonCompoundConfiguration : ICompoundConfiguration
  {
    /// <summary>
    /// Special name for an "empty" Slot or a simulated Slot.
    /// </summary>
    public static readonly string EmptySlotName = "empty";

    public static readonly string DefinedFileExtension = "r2gil";

    public static readonly int CurrentFileVersion = 1;

    [YAXSerializableField]
    public string GilsonType { get; set; }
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

    public Type CompoundConfigurationType { get { return typeof(GilsonCompoundConfiguration); } }

    public string FileExtension { get { return DefinedFileExtension; } }
    /// <summary>
    /// The number of slots of the type of Gilson System that this configuration is for.
    /// 
    ///   - GX-271 (number of Slots: 5)
    ///   - GSON-274 (number of Slots: 15)
    ///   - GX-274 BENCH (number of Slots: 15)
    ///   - GX-281 (number of Slots: 6)
    ///   - GX-274 MASTER (number of Slots: 15)
    /// </summary>
    [YAXSerializableField]
    public int NumberOfSlots = 5;

    /// <summary>
    /// Private, but serialized through its attribute. Being sorted keeps slot enumeration
    /// ascending, which GetUsedRackNames and GetFirstValidSlot depend on.
    /// </summary>
    [YAXSerializableField]
    [YAXSerializeAs("Slots")]
    [YAXDictionary(EachPairName = "RackConfiguration", KeyName = "SlotNumber", SerializeSizeInAttribute = true,
      ValueName = "RackConfiguration")]
    private SortedDictionary<int, RackCompoundInfo> slots { get; set; }

    /// <summary>
    /// Accesses a RackConfiguration by Slot number.
    /// </summary>
    /// <param name="slot">
    /// Number of the Slot within 1 to NumberOfSlots inclusivly.
    /// </param>
    /// <returns>
    /// RackConfiguration for the given slot or null if the slot is not defined.
    /// </returns>
    public RackCompoundInfo this[int slot]
    {
      get 
      {
        // A missing slot gives null. The setter stores any value, including null, under any key,
        // not just 1..NumberOfSlots.
        if (slots.ContainsKey(slot))
          return slots[slot]; 
        else
          return null; 
      }
      set { slots[slot] = value; }
    }

    public GilsonCompoundConfiguration()
    {
      GilsonType = string.Empty;
      Name = string.Empty;
      ProgramName = string.Empty;
      ProgramVersion = string.Empty;
      // Deserialization can overwrite these fields, so a loaded file keeps its own version and
      // date.
      FileVersion = CurrentFileVersion;
      Date = DateTime.Now;
      slots = new SortedDictionary<int, RackCompoundInfo>();
    }

    /// <summary>
    /// Sets the configuration list to an empty string of WellCompoundInfo objects
    /// </summary>
    public void ClearConfigurationListsOfAllSlots()
    {
      // Only the values change, not the keys, so indexing inside the key loop does not change the
      // collection being enumerated.
      foreach (int slotNo in slots.Keys)
      {
        slots[slotNo].ClearWellConfigurationLists();
      }
    }

    /// <summary>
    /// Removes all Rack configurations from this Gilson compound configuration.
    /// </summary>
    public void RemoveAllRacks()
    {
      slots.Clear();
    }

    /// <summary>
    /// Returns the names of all Racks that are used in this Gilson compound configuration in the order of the Slots. 
    /// </summary>
    public IList<string> GetUsedRackNames()
    {
      List<string> namesOfUsedRacks = new List<string>();
      foreach (RackCompoundInfo rackConfiguration in slots.Values)
      {
        namesOfUsedRacks.Add(rackConfiguration.RackName);
      }
      return namesOfUsedRacks;
    }

    /// <summary>
    /// Returns a list of name of the Racks that are assigned to the Slots by slot number.
    /// </summary>
    /// <returns>
    /// List containing NumberOfSlot entries, the entries of slots without a Rack containing "N/A".
    /// </returns>
    public IList<string> GetRackNames()
    {
      List<string> allRackNames = new List<string>();
      // Slot keys outside 1..NumberOfSlots are left out. Example: NumberOfSlots 5 with racks only
      // in 2 and 4 gives N/A, name, N/A, name, N/A.
      for (int slotNo = 1; slotNo <= this.NumberOfSlots; slotNo++)
      {
        if (this.slots.ContainsKey(slotNo))
          allRackNames.Add(this.slots[slotNo].RackName);
        else
          allRackNames.Add("N/A");
      }
      return allRackNames;
    }

    /// <summary>
    /// The slot with the lowest number for which a RackCompoundConfiguration is defined.
    /// </summary>
    /// <returns>
    /// The slot numnber starting with the lowest slot number (inclusively >= 1) or <code>-1</code>
    /// if no RackCompoundConfiguration is defined.
    /// </returns>
    public int GetFirstValidSlot()
    {
      if (this.slots.Count > 0)
      {
        // SortedDictionary enumerates in key order, so First() is the lowest slot number.
        return this.slots.First().Key;
      }
      else
        return -1;
    }
  }
}
