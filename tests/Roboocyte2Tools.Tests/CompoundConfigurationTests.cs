/*
 * Checks the in-memory compound configurations: twelve valves of three compounds each, and racks
 * of numbered wells placed in numbered slots. It covers look-ups by number and position, lists of
 * rack names, and clearing that resets entries in place.
 */
using System;
using System.Linq;
using Roboocyte2Tools.GilsonAutomaticLiquidHandler;
using Roboocyte2Tools.LiquidSetup;
using Xunit;

namespace Roboocyte2Tools.Tests
{
  public class CompoundConfigurationTests
  {
    /// <summary>
    /// Builds a rack description from GX-271.cfg in the test's base directory; the manager tests
    /// reuse it to fill slots.
    /// </summary>
    internal static RackType ShippedRack(string rackName)
    {
      return new GilsonALH(GilsonALH.GetCfgFileName("GX-271", AppDomain.CurrentDomain.BaseDirectory)).GetRackDescription(rackName);
    }

    [Fact]
    public void TwelveValvesNumberedFromOneAreClearedToTheirDefaults()
    {
      ValveCompoundConfiguration valves = new ValveCompoundConfiguration();
      Assert.Equal(Enumerable.Range(1, 12), Enumerable.Range(1, 12).Select(n => valves.GetConfigurationForValveNumber(n).Valve));
      Assert.Null(valves.GetConfigurationForValveNumber(0));
      ValveCompoundInfo valve = valves.GetConfigurationForValveNumber(12);
      Assert.Equal(3, valve.Count);
      valve.BufferName = "Ringer";
      valve[2] = new CompoundInfo("Carbachol", 10M, ConcentrationUnit.mikroMol);

      // The valve fetched before clearing is checked after it, so clearing must reset the held
      // objects rather than replace them.
      valves.ClearValveConfigurationLists();

      Assert.Equal("empty", valve.BufferName);
      Assert.Equal(new object[] { "empty", 0M, ConcentrationUnit.milliMol },
                   new object[] { valve[2].CompoundName, valve[2].Concentration, valve[2].UnitOfConcentration });
    }

    [Fact]
    public void RacksInSlotsHoldNumberedWells()
    {
      RackCompoundInfo rack = new RackCompoundInfo(ShippedRack("Rack 2"));
      Assert.Equal(24, rack.Count);
      Assert.Equal(Enumerable.Range(1, 24), rack.WellCompounds.Select(well => well.Well));
      // The indexer must return the very object of well 9. This fits zero-based row 1 and column 2
      // across the 6 columns of Rack 2: 1*6+2+1 = 9.
      Assert.Same(rack.GetConfigurationForWellNumber(9), rack[1, 2]);
      rack[1, 2][0] = new CompoundInfo("ATP", 1M, ConcentrationUnit.milliMol);
      GilsonCompoundConfiguration gilson = new GilsonCompoundConfiguration();
      gilson[4] = rack;
      gilson[2] = new RackCompoundInfo(ShippedRack("Rack 1"));

      // There are five entries for the default slot count, with "N/A" for each empty slot. Slot 2
      // appears at index 1 and slot 4 at index 3, so slots count from 1.
      Assert.Equal(new[] { "N/A", "Rack 1", "N/A", "Rack 2", "N/A" }, gilson.GetRackNames());
      Assert.Equal(new[] { "Rack 1", "Rack 2" }, gilson.GetUsedRackNames());
      // This is the lowest filled slot; it becomes -1 once every rack is removed.
      Assert.Equal(2, gilson.GetFirstValidSlot());
      gilson.ClearConfigurationListsOfAllSlots();
      Assert.Equal("empty", rack.GetConfigurationForWellNumber(9)[0].CompoundName);
      gilson.RemoveAllRacks();
      Assert.Equal(-1, gilson.GetFirstValidSlot());
      Assert.Null(gilson[4]);
      Assert.Empty(gilson.GetUsedRackNames());
    }
  }
}
