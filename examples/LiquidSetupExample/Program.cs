/*
 * Builds a plate and a valve compound configuration in memory from the GX-271 description, stores
 * each in one folder through a LiquidConfigurationManager, then scans that folder with new
 * managers and prints what it reads back. NewManager gives each configuration type its own
 * manager, set to the same folder and to that type's file extension. SaveUnlessThere scans the
 * folder before saving, so a configuration whose name is already there is left as it is. Both
 * saves run before any reading.
 */
using System;
using System.IO;
using Roboocyte2Tools.GilsonAutomaticLiquidHandler;
using Roboocyte2Tools.LiquidSetup;

namespace LiquidSetupExample
{
  /// <summary>
  /// Reads the Gilson GX-271 that ships with the library, saves a Gilson and a valve compound configuration into the
  /// folder given as argument, unless configurations of those names are there already, and reads them back.
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      // args[0] must be supplied. CreateDirectory also succeeds when the folder already exists, so
      // the program can be rerun. FullName gives the absolute path that every manager below is
      // pointed at.
      string folder = Directory.CreateDirectory(args[0]).FullName;
      // The device file is looked up in the directory the program runs from, not in the target
      // folder.
      GilsonALH gx271 = new GilsonALH(GilsonALH.GetCfgFileName("GX-271", AppDomain.CurrentDomain.BaseDirectory));
      Console.WriteLine("{0}: {1} slots, pump speed up to {2}, racks: {3}", gx271.TypeName, gx271.NumberOfSlots,
                        gx271.MaxPumpSpeed, string.Join(", ", gx271.GetNamesOfApplicableRacks()));

      GilsonCompoundConfiguration plates = new GilsonCompoundConfiguration();
      plates.Name = "Example plates";
      plates.GilsonType = gx271.TypeName;
      plates.NumberOfSlots = gx271.NumberOfSlots;
      RackType rackType = gx271.GetRackDescription("Rack 1");
      // Slots 1 and 3 are both built from the same rackType object. Slot 2 is never assigned.
      plates[1] = new RackCompoundInfo(rackType);
      plates[3] = new RackCompoundInfo(rackType);
      plates[1].GetConfigurationForWellNumber(1)[0] = new CompoundInfo("Carbachol", 1500M, ConcentrationUnitUtilities.GetUnitFromName("µM"));
      // Slot 3 is addressed with two indexers here, while slot 1 above is addressed by well
      // number.
      plates[3][0, 1][0] = new CompoundInfo("ATP", 0.05M, ConcentrationUnitUtilities.GetUnitFromName("mM"));
      ValveCompoundConfiguration perfusion = new ValveCompoundConfiguration();
      perfusion.Name = "Example perfusion";
      perfusion.GetConfigurationForValveNumber(1).BufferName = "Ringer";
      perfusion.GetConfigurationForValveNumber(1)[0] = new CompoundInfo("KCl", 20M, ConcentrationUnitUtilities.GetUnitFromName("mM"));
      perfusion.GetConfigurationForValveNumber(2)[0] = new CompoundInfo("Acetylcholine", 300M, ConcentrationUnitUtilities.GetUnitFromName("nM"));
      SaveUnlessThere(plates, folder);
      SaveUnlessThere(perfusion, folder);

      LiquidConfigurationManager<GilsonCompoundConfiguration> plateManager = NewManager<GilsonCompoundConfiguration>(folder);
      plateManager.ScanBackingStoreForCompoundConfigurations();
      foreach (string name in plateManager.GetAllCompoundConfigurationNames())
      {
        Console.WriteLine("{0}: racks by slot: {1}", name, string.Join(", ", plateManager[name].GetRackNames()));
      }
      // This reads the configuration back from the manager, not from the object built above. If a
      // file of that name already existed and was skipped, the printed compound is the one stored
      // on disk.
      CompoundInfo compound = plateManager[plates.Name][1].GetConfigurationForWellNumber(1)[0];
      Tuple<decimal, ConcentrationUnit> normalized =
        ConcentrationUnitUtilities.NormalizeValueAndUnit(Tuple.Create(compound.Concentration, compound.UnitOfConcentration));
      Console.WriteLine("{0} in slot 1, well 1: {1} {2} = {3} {4}", compound.CompoundName, compound.Concentration,
                        compound.UnitOfConcentration.GetUnitName(), normalized.Item1, normalized.Item2.GetUnitName());
      LiquidConfigurationManager<ValveCompoundConfiguration> valveManager = NewManager<ValveCompoundConfiguration>(folder);
      valveManager.ScanBackingStoreForCompoundConfigurations();
      foreach (string name in valveManager.GetAllCompoundConfigurationNames())
      {
        ValveCompoundInfo valve = valveManager[name].GetConfigurationForValveNumber(1);
        Console.WriteLine("{0}: valve 1 holds {1} with {2} {3} {4}", name, valve.BufferName, valve[0].CompoundName,
                          valve[0].Concentration, valve[0].UnitOfConcentration.GetUnitName());
      }
    }

    private static LiquidConfigurationManager<T> NewManager<T>(string folder) where T : ICompoundConfiguration, new()
    {
      // A throwaway new T() supplies the file extension, which is why T needs the new()
      // constraint.
      LiquidConfigurationManager<T> manager = new LiquidConfigurationManager<T>("LiquidSetupExample", "1.0", new T().FileExtension);
      manager.CompoundConfigurationFilePath = folder;
      return manager;
    }

    private static void SaveUnlessThere<T>(T configuration, string folder) where T : ICompoundConfiguration, new()
    {
      LiquidConfigurationManager<T> manager = NewManager<T>(folder);
      manager.ScanBackingStoreForCompoundConfigurations();
      // Names are compared exactly as given, so a configuration stored under a differently spelled
      // name is saved again as a new file.
      if (manager.GetAllCompoundConfigurationNames().Contains(configuration.Name))
        Console.WriteLine("{0} is there already.", configuration.Name);
      else
        manager.SaveLiquidConfigurationInFile(configuration, configuration.Name);
    }
  }
}
