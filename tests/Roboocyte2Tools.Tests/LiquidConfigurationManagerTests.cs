/*
 * Drives the manager that saves liquid configurations as XML files and scans folders to load them
 * again. Saving stamps the program name, version and date, and names the file with the
 * configuration type's extension. Names must be unique, must not be empty and must not be the
 * template name, and overwriting a file asks the user first. A scan loads every file of the
 * matching extension, subfolders included. MessageBoxAnswerer answers the boxes the manager shows,
 * and the tests check how many it answered.
 */
using System;
using System.IO;
using System.Linq;
using Roboocyte2Tools.LiquidSetup;
using Xunit;

namespace Roboocyte2Tools.Tests
{
  public class LiquidConfigurationManagerTests : IDisposable
  {
    /// <summary>
    /// Each test gets its own GUID-named folder, since xUnit makes a fresh instance for every test;
    /// tests therefore never see each other's files.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public LiquidConfigurationManagerTests()
    {
      Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
      Directory.Delete(folder, true);
    }

    /// <summary>
    /// Every manager uses the program name "Liquid Setup", version "2.1", and the file extension
    /// read from a new T. The tests expect these stamps on saved configurations.
    /// </summary>
    private LiquidConfigurationManager<T> NewManager<T>(string path) where T : ICompoundConfiguration, new()
    {
      LiquidConfigurationManager<T> manager = new LiquidConfigurationManager<T>("Liquid Setup", "2.1", new T().FileExtension);
      manager.CompoundConfigurationFilePath = path;
      return manager;
    }

    private static ValveCompoundConfiguration NewValveConfiguration(string name)
    {
      ValveCompoundConfiguration valves = new ValveCompoundConfiguration();
      valves.Name = name;
      return valves;
    }

    [Fact]
    public void SavesAConfigurationStampedInAFileOfItsExtensionAndWritesItBack()
    {
      LiquidConfigurationManager<ValveCompoundConfiguration> manager = NewManager<ValveCompoundConfiguration>(folder);
      ValveCompoundConfiguration valves = NewValveConfiguration("Assay");
      // A past date, so the check below shows that saving replaces it with the time of the save.
      valves.Date = new DateTime(2020, 1, 1);

      // Given "assay" without an extension, the file becomes assay.r2vc. A name that already ends
      // in ".r2vc", as in the next test, is not extended twice.
      manager.SaveLiquidConfigurationInFile(valves, "assay");

      string path = Path.Combine(folder, "assay.r2vc");
      Assert.Equal(path, manager.GetLiquidConfigurationFilePath("Assay"));
      Assert.Equal(new object[] { "Liquid Setup", "2.1", 1 }, new object[] { valves.ProgramName, valves.ProgramVersion, valves.FileVersion });
      Assert.True(valves.Date > DateTime.Now.AddMinutes(-1));
      Assert.Contains("<Name>Assay</Name>", File.ReadAllText(path));

      valves.GetConfigurationForValveNumber(1).BufferName = "Ringer";
      // Saving without a file name writes back to the file that the earlier save recorded for this
      // name.
      manager.SaveLiquidConfiguration(valves);
      Assert.Contains("<BufferName>Ringer</BufferName>", File.ReadAllText(path));
    }

    [Fact]
    public void SavingRefusesEmptyTemplateAndHeldNames()
    {
      LiquidConfigurationManager<ValveCompoundConfiguration> manager = NewManager<ValveCompoundConfiguration>(folder);
      manager.SaveLiquidConfigurationInFile(NewValveConfiguration("Assay"), "assay.r2vc");

      // An empty name, the template name, and a name already saved under another file all throw.
      // The folder check after them shows that none of these wrote a file.
      Assert.Throws<InvalidOperationException>(() => manager.SaveLiquidConfigurationInFile(NewValveConfiguration(""), "a"));
      Assert.Throws<InvalidOperationException>(() => manager.SaveLiquidConfigurationInFile(
        NewValveConfiguration(LiquidConfigurationManager<ValveCompoundConfiguration>.EmptyConfigurationTemplateName), "b"));
      Assert.Throws<InvalidOperationException>(() => manager.SaveLiquidConfigurationInFile(NewValveConfiguration("Assay"), "c"));
      Assert.Equal(new[] { Path.Combine(folder, "assay.r2vc") }, Directory.GetFiles(folder));
    }

    [Fact]
    public void SavingOverAnExistingFileAsksFirstAndAFailedWriteBackIsShown()
    {
      LiquidConfigurationManager<ValveCompoundConfiguration> manager = NewManager<ValveCompoundConfiguration>(folder);
      string path = Path.Combine(folder, "assay.r2vc");
      File.WriteAllText(path, "kept");

      // Answering No to the overwrite question makes the save throw and leaves the file's text
      // unchanged.
      using (MessageBoxAnswerer no = new MessageBoxAnswerer("No"))
      {
        Assert.Throws<InvalidOperationException>(() => manager.SaveLiquidConfigurationInFile(NewValveConfiguration("Assay"), "assay"));
        Assert.Equal(1, no.BoxesAnswered);
      }
      Assert.Equal("kept", File.ReadAllText(path));
      using (MessageBoxAnswerer yes = new MessageBoxAnswerer("Yes"))
      {
        manager.SaveLiquidConfigurationInFile(NewValveConfiguration("Assay"), "assay");
        Assert.Equal(1, yes.BoxesAnswered);
      }
      Assert.Contains("<Name>Assay</Name>", File.ReadAllText(path));

      // Saving the empty template entry shows exactly one message box, which the answerer closes,
      // and the save raises nothing.
      manager.MakeNewEmptyConfigurationTemplateEntry();
      using (MessageBoxAnswerer ok = new MessageBoxAnswerer())
      {
        manager.SaveLiquidConfiguration(manager[LiquidConfigurationManager<ValveCompoundConfiguration>.EmptyConfigurationTemplateName]);
        Assert.Equal(1, ok.BoxesAnswered);
      }
    }

    [Fact]
    public void LoadsEveryConfigurationOfItsExtensionBackWhole()
    {
      GilsonCompoundConfiguration gilson = new GilsonCompoundConfiguration();
      gilson.Name = "Plate";
      gilson.GilsonType = "GX-281";
      gilson.NumberOfSlots = 6;
      // Well 24 of Rack 2 in slot 3 gets a buffer and a compound in µM, so loading must restore
      // the rack, its wells and their units.
      gilson[3] = new RackCompoundInfo(CompoundConfigurationTests.ShippedRack("Rack 2"));
      gilson[3].GetConfigurationForWellNumber(24).BufferName = "Ringer";
      gilson[3].GetConfigurationForWellNumber(24)[1] = new CompoundInfo("Carbachol", 12.5M, ConcentrationUnitUtilities.GetUnitFromName("µM"));
      ValveCompoundConfiguration valves = NewValveConfiguration("Perfusion");
      valves.GetConfigurationForValveNumber(7)[0] = new CompoundInfo("KCl", 0.25M, ConcentrationUnit.nanoMol);
      // The Gilson file goes into a subfolder, so finding it from the parent folder shows that
      // scanning searches subfolders.
      string subFolder = Directory.CreateDirectory(Path.Combine(folder, "day 1")).FullName;
      NewManager<GilsonCompoundConfiguration>(subFolder).SaveLiquidConfigurationInFile(gilson, "plate");
      NewManager<ValveCompoundConfiguration>(folder).SaveLiquidConfigurationInFile(valves, "perfusion");

      LiquidConfigurationManager<GilsonCompoundConfiguration> gilsonManager = NewManager<GilsonCompoundConfiguration>(folder);
      gilsonManager.ScanBackingStoreForCompoundConfigurations();
      LiquidConfigurationManager<ValveCompoundConfiguration> valveManager = NewManager<ValveCompoundConfiguration>(folder);
      valveManager.ScanBackingStoreForCompoundConfigurations();

      // Each manager sees only files of its own extension: the Gilson scan finds just Plate, and
      // the valve scan just Perfusion.
      Assert.Equal(new[] { "Plate" }, gilsonManager.GetAllCompoundConfigurationNames());
      Assert.Equal(Path.Combine(subFolder, "plate.r2gil"), gilsonManager.GetLiquidConfigurationFilePath("Plate"));
      GilsonCompoundConfiguration loaded = gilsonManager["Plate"];
      Assert.Equal(new object[] { "GX-281", 6, "Liquid Setup", "2.1", 1, gilson.Date },
                   new object[] { loaded.GilsonType, loaded.NumberOfSlots, loaded.ProgramName, loaded.ProgramVersion, loaded.FileVersion, loaded.Date });
      Assert.Equal(new[] { "N/A", "N/A", "Rack 2", "N/A", "N/A", "N/A" }, loaded.GetRackNames());
      // Row 3, column 5 of the 4-by-6 Rack 2 must be well 24, the one filled above.
      WellCompoundInfo well = loaded[3][3, 5];
      Assert.Equal(new object[] { 24, "Ringer", "Carbachol", 12.5M, ConcentrationUnit.mikroMol, 6 },
                   new object[] { well.Well, well.BufferName, well[1].CompoundName, well[1].Concentration, well[1].UnitOfConcentration, loaded[3].Columns });
      Assert.Equal(new[] { "Perfusion" }, valveManager.GetAllCompoundConfigurationNames());
      CompoundInfo compound = valveManager["Perfusion"].GetConfigurationForValveNumber(7)[0];
      Assert.Equal(new object[] { "KCl", 0.25M, ConcentrationUnit.nanoMol }, new object[] { compound.CompoundName, compound.Concentration, compound.UnitOfConcentration });
    }

    [Fact]
    public void LoadingRenamesATwinFiltersAndTellsOfABrokenFileAndAMissingFolder()
    {
      NewManager<ValveCompoundConfiguration>(folder).SaveLiquidConfigurationInFile(NewValveConfiguration("Assay"), "first");
      NewManager<ValveCompoundConfiguration>(folder).SaveLiquidConfigurationInFile(NewValveConfiguration("Assay"), "second");
      NewManager<ValveCompoundConfiguration>(folder).SaveLiquidConfigurationInFile(NewValveConfiguration("Other"), "other");
      // An unclosed root element that cannot be read as XML.
      File.WriteAllText(Path.Combine(folder, "broken.r2vc"), "<ValveCompoundConfiguration>");
      LiquidConfigurationManager<ValveCompoundConfiguration> manager = NewManager<ValveCompoundConfiguration>(folder);

      using (MessageBoxAnswerer ok = new MessageBoxAnswerer())
      {
        // The filter keeps only names starting with Assay, so Other is not loaded. Two message
        // boxes appear during the scan.
        manager.ScanBackingStoreForCompoundConfigurations(configuration => configuration.Name.StartsWith("Assay"));
        Assert.Equal(2, ok.BoxesAnswered);
      }
      // The two files both named Assay load as Assay and Assay_1. The names are sorted first, so
      // the check does not depend on the order they come back in.
      Assert.Equal(new[] { "Assay", "Assay_1" }, manager.GetAllCompoundConfigurationNames().OrderBy(name => name));
      Assert.Null(manager["Other"]);
      // A name that is not loaded gives an empty path.
      Assert.Equal(string.Empty, manager.GetLiquidConfigurationFilePath("Other"));
      manager.MakeNewEmptyConfigurationTemplateEntry();
      Assert.Equal(string.Empty, manager["EmptyTemplateConfiguration"].ProgramName);

      // Scanning a missing folder shows one box and leaves no configurations, so the two loaded
      // earlier are gone.
      manager.CompoundConfigurationFilePath = Path.Combine(folder, "missing");
      using (MessageBoxAnswerer ok = new MessageBoxAnswerer())
      {
        manager.ScanBackingStoreForCompoundConfigurations();
        Assert.Equal(1, ok.BoxesAnswered);
      }
      Assert.Empty(manager.GetAllCompoundConfigurationNames());
    }
  }
}
