/*
 * Reads Gilson liquid handler descriptions from INI-style cfg files. The first test pins down the
 * values of the shipped GX-271 file. The second writes its own file, whose missing keys,
 * commented-out line and look-alike section name show the defaults and how rack sections are
 * picked.
 */
using System;
using System.IO;
using Nini.Config;
using Roboocyte2Tools.GilsonAutomaticLiquidHandler;
using Xunit;

namespace Roboocyte2Tools.Tests
{
  public class GilsonALHTests
  {
    [Fact]
    public void DescribesTheGX271FromItsCfgFile()
    {
      string folder = AppDomain.CurrentDomain.BaseDirectory;
      string cfgFileName = GilsonALH.GetCfgFileName("GX-271", folder);
      // The cfg file name is the type name plus ".cfg", placed in the given folder.
      Assert.Equal(Path.Combine(folder, "GX-271.cfg"), cfgFileName);

      GilsonALH gilson = new GilsonALH(cfgFileName);

      Assert.Equal("GX-271", gilson.TypeName);
      Assert.Equal(5, gilson.NumberOfSlots);
      Assert.Equal(new[] { 22, 3 }, new[] { gilson.LiquidHandlerID, gilson.PeristalticPumpID });
      // These numbers must match the shipped GX-271.cfg, so editing that file means editing these
      // expectations too.
      Assert.Equal(new[] { 1450, 1550, 2310, 850 }, new[] { gilson.TPorts[0].XPos, gilson.TPorts[1].XPos, gilson.TPorts[1].YPos, gilson.TPorts[1].ZPos });
      Assert.Equal(new[] { 40, 2400, 900, 60, 2450, 950 }, new[] { gilson.RinseStation.XPos, gilson.RinseStation.YPos, gilson.RinseStation.ZPos,
                                                               gilson.RinseStation.DrainXPos, gilson.RinseStation.DrainYPos, gilson.RinseStation.DrainZPos });
      Assert.Equal(new[] { 100, 120, 1100, 1250 }, new[] { gilson.Tray.XOffset, gilson.Tray.YOffset, gilson.Tray.Width, gilson.Tray.ZUp });
      Assert.Equal(4000, gilson.MaxPumpSpeed);
      Assert.Equal(new[] { "Rack 1", "Rack 2" }, gilson.GetNamesOfApplicableRacks());
      RackType rack = gilson.GetRackDescription("Rack 2");
      Assert.Equal("Rack 2", rack.Name);
      Assert.Equal(new[] { 4, 6, 180, 200, 180, 230, 450 }, new[] { rack.Rows, rack.Columns, rack.RowDistance, rack.RowOffset,
                                                                rack.ColumnDistance, rack.ColumnOffset, rack.DownPos });
    }

    [Fact]
    public void DefaultsRackSectionsAndRinseSectionOfAWrittenCfgFile()
    {
      string cfgFileName = Path.GetTempFileName();
      // The INI reader skips lines starting with ';' or '#', so GilsonType stays unset. The [ID]
      // and [Pump] sections are empty, and "[Racks]" must not count as a rack.
      File.WriteAllLines(cfgFileName, new[]
      {
        "; a GX-281 without pump speed", "[LiquidHandler]", "NumberOfSlots = 6", "# GilsonType = GX-281", "[ID]",
        "[TPort 1]", "[TPort 2]", "[RinseStation]", "[Tray]", "[Pump]", "[Racks]", "Rows = 2",
        "[Rack 12]", "Rows = 2", "Columns = 3", "[Rinse]", "XPosl = 10", "XPosr = 20", "YPos = 30", "ZPos = 40", "DX = 5", "DZ = 6"
      });
      try
      {
        GilsonALH gilson = new GilsonALH(cfgFileName);
        // RinseType reads its section straight from the INI source. The keys XPosl and XPosr fill
        // XPosL and XPosR.
        RinseType rinse = new RinseType(new IniConfigSource(cfgFileName).Configs["Rinse"]);

        // With no GilsonType, no ID and no pump speed, these fall back to GX-271, 0 and 4800.
        Assert.Equal("GX-271", gilson.TypeName);
        Assert.Equal(6, gilson.NumberOfSlots);
        Assert.Equal(0, gilson.LiquidHandlerID);
        Assert.Equal(4800, gilson.MaxPumpSpeed);
        Assert.Equal(new[] { "Rack 12" }, gilson.GetNamesOfApplicableRacks());
        Assert.Equal(3, gilson.GetRackDescription("Rack 12").Columns);
        // Only sections that are present become racks, so "Rack 1" gives null even though "Rack
        // 12" starts with it.
        Assert.Null(gilson.GetRackDescription("Rack 1"));
        Assert.Equal(new[] { 10, 20, 30, 40, 5, 6 }, new[] { rinse.XPosL, rinse.XPosR, rinse.YPos, rinse.ZPos, rinse.DX, rinse.DZ });
      }
      finally
      {
        // This runs even when an assertion fails, so no temp file is left behind.
        File.Delete(cfgFileName);
      }
    }
  }
}
