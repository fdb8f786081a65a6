using System;
using System.Linq;
using System.Collections.Generic;
using YAXLib;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Roboocyte2Tools.LiquidSetup
{
  /// <summary>
  /// Keeps every known configuration by Name, together with the file path it came from or was saved
  /// to. Names are unique keys, so a name must be unique before it is added.
  /// </summary>
  public class LiquidConfigurationManager<T> where T : ICompoundConfiguration, new()
  {
    public static readonly string EmptyConfigurationTemplateName = "EmptyTemplateConfiguration";
    private string productName;
    private string productVersion;
    private Dictionary<string, Tuple<T, string>> liquidConfigurations;
    public string CompoundConfigurationFilePath { get; set; }    
    /// <summary>
    /// Specifies the File extension of Configuration Files to load and/or save
    /// </summary>
    public string FileExtensionOfSavedCompoundConfiguration { get; private set; }

    /// <summary>
    /// Get the configuration object for a given configuration name
    /// </summary>
    /// <param name="configuration"></param>
    /// <returns></returns>
    public T this[string configuration]
    {
      get
      {
        // An unknown name gives default(T), which is null when T is a class.
        if (!liquidConfigurations.ContainsKey(configuration))
          return default(T);
        return liquidConfigurations[configuration].Item1;
      }
    }

    public LiquidConfigurationManager(string productName, string productVersion,
                                      string fileExtensionOfCompoundConfiguration)
    {
      this.liquidConfigurations = new Dictionary<string, Tuple<T, string>>();
      this.productName = productName;
      this.productVersion = productVersion;
      this.FileExtensionOfSavedCompoundConfiguration = fileExtensionOfCompoundConfiguration;
    }

    /// <summary>
    /// Get the File name of the Protocol specified by the given Name of the Protocol
    /// </summary>
    /// <param name="configuration"></param>
    /// <returns></returns>
    public string GetLiquidConfigurationFilePath(string configuration)
    {
      // The template entry maps to an empty path as well, so an empty result does not prove the
      // name is unknown.
      if (liquidConfigurations.ContainsKey(configuration))
        return liquidConfigurations[configuration].Item2;
      else
        return string.Empty;
    }

    /// <summary>
    /// Save a Protocol
    /// </summary>
    /// <param name="protocol"></param>
    public void SaveLiquidConfiguration(T compoundConfiguration)
    {
      // The object is stamped before the write, so it keeps the new version, program and date even
      // if saving fails.
      compoundConfiguration.FileVersion = compoundConfiguration.CurrentlyUsedFileVersion;
      compoundConfiguration.ProgramName = productName;
      compoundConfiguration.ProgramVersion = productVersion;
      compoundConfiguration.Date = DateTime.Now;
      try
      {
        YAXSerializer serializer = new YAXSerializer(typeof(T));
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.IndentChars = "  ";
        // Only names already in the dictionary can be saved here. Any other name, or the
        // template's empty path, throws inside the try and is reported only in a message box.
        string configFilePath = liquidConfigurations[compoundConfiguration.Name].Item2;
        using (XmlWriter writer = XmlWriter.Create(configFilePath, settings))
        {
          serializer.Serialize(compoundConfiguration, writer);
          writer.Close();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Failed to save protocol. Reason: " + ex.Message);
      }
    }

    /// <summary>
    /// Save a new created Compound Configuration to a file within the 
    /// WozlController Protocoll directory
    /// </summary>
    /// <param name="protocol"></param>
    /// <param name="fileName"></param>
    public void SaveLiquidConfigurationInFile(T compoundConfiguration, string fileName)
    {
      // The template name is reserved for MakeNewEmptyConfigurationTemplateEntry. Allowing it
      // would overwrite that entry.
      if ((compoundConfiguration.Name == string.Empty) || (compoundConfiguration.Name == EmptyConfigurationTemplateName))
      {
        throw new InvalidOperationException("The selected name for the compound list can not be empty or \""
                                            + EmptyConfigurationTemplateName + "\"!");
      }
      if (liquidConfigurations.ContainsKey(compoundConfiguration.Name))
      {
        throw new InvalidOperationException("The selected name for the compound list \""
                                            + compoundConfiguration.Name + "\" exists already!");
      }

      // Stamped before the overwrite prompt, so a refusal leaves these fields already changed.
      compoundConfiguration.FileVersion = compoundConfiguration.CurrentlyUsedFileVersion;
      compoundConfiguration.ProgramName = productName;
      compoundConfiguration.ProgramVersion = productVersion;
      compoundConfiguration.Date = DateTime.Now;

      // determine the complete name and file path of the configuration session file
      if (!fileName.EndsWith("." + compoundConfiguration.FileExtension))
        fileName = fileName + "." + compoundConfiguration.FileExtension;
      String newFilePath = Path.Combine(this.CompoundConfigurationFilePath, fileName);

      YAXSerializer serializer = new YAXSerializer(typeof(T));
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.IndentChars = "  ";
      // Answering No aborts with an exception, so the dictionary is not changed.
      if (File.Exists(newFilePath))
      {
        string msg = "There is already a file \"" + fileName + "\" inside the folder \""
                   + this.CompoundConfigurationFilePath + "\".\nDo you want to override it?";
        if (MessageBox.Show(msg, this.productName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
          throw new InvalidOperationException("The selected File \"" + fileName + "\" name exists already!");
        }
      }
      // Write errors are not caught here; they reach the caller before the entry is added below.
      using (XmlWriter writer = XmlWriter.Create(newFilePath, settings))
      {
        serializer.Serialize(compoundConfiguration, writer);
      }

      // add configuration to dictionary of saved configurations, if not present already
        this.liquidConfigurations[compoundConfiguration.Name] = new Tuple<T, string>(compoundConfiguration, newFilePath);
    }
    
    /// <summary>
    /// Delta search is better advice than direct search - feel free to adapt!
    /// WARNING: Side effect - it adds 1 as delta to the configName !!!!
    /// </summary>
    /// <param name="configName"></param>
    /// <returns></returns>
    private string searchUniqueConfigurationName(string configName)
    {
      // Always appends a suffix, starting at 1. Example: if "Cfg" and "Cfg_1" are taken, the
      // result is "Cfg_2". The result is checked only against names already loaded.
      int counter = 1;
      StringBuilder result = new StringBuilder(configName);
      result.Append('_').Append(counter);
      while (liquidConfigurations.ContainsKey(result.ToString()))
      {
        counter++;
        result.Clear();
        result.Append(configName).Append('_').Append(counter);
      }
      return result.ToString();
    }

    /// <summary>
    /// Finds all protocols that are available
    /// This function uses recursion to find all protocols within sub-dirs too
    /// </summary>
    /// <param name="directory"></param>
    /// <param name="fileExtension"></param>
    private void FindAllLiquidConfigurationFiles(DirectoryInfo directory,
                                                 string fileExtension, Func<T, bool> filterConfigurations)
    {
      // algorithm:
      // array <- get file system entries from current directory one level
      // for each element of array 
      //    if element is directory then recursive call
      //    if element is a configuration file with the given extension then load it
      //        if configuration is already present then rename it
      //        if the configuration should get used then add it to the configuration list.

      FileSystemInfo[] array_entries = directory.GetFileSystemInfos();
      // Depth-first: subfolder contents are loaded at the point the folder appears in the listing.
      // The order of entries decides which duplicate keeps its original name.
      foreach (FileSystemInfo entry in array_entries)
      {
        // check for directorry entry
        if (entry is DirectoryInfo)
        {
          // No guard against cycles in the folder tree; every reachable subfolder is scanned.
          FindAllLiquidConfigurationFiles((DirectoryInfo)entry, fileExtension, filterConfigurations);
        }
        else if ((entry is FileInfo) && (Path.GetExtension(entry.FullName) == "." + fileExtension))
        {
          T configuration;
          try
          {
            YAXSerializer serializer = new YAXSerializer(typeof(T), YAXExceptionHandlingPolicies.ThrowErrorsOnly,
                                                         YAXExceptionTypes.Error,
                                                         YAXSerializationOptions.DontSerializeNullObjects);
            configuration = (T)serializer.DeserializeFromFile(entry.FullName);
          }
          catch (Exception ex)
          {
            // A file that cannot be read is reported and skipped, so one bad file does not stop
            // the scan.
            MessageBox.Show("Failed to load the configuration file " + entry.FullName + ". Reason: " + ex.Message);
            continue;
          }
          {
            // check for configuration that exists already and rename it
            if (liquidConfigurations.ContainsKey(configuration.Name))
            {
              // The new name exists only in memory. The file still holds the old name until the
              // configuration is saved.
              string newName = searchUniqueConfigurationName(configuration.Name);
              MessageBox.Show("The backing store contains at least two configurations with the same name: "
                              + configuration.Name + " I rename the current one to: " + newName);
              // do the renaming
              configuration.Name = newName;
            }

            // The filter sees the name after renaming. Rejected configurations are not added and
            // do not reserve a name.
            if ((filterConfigurations == null) || filterConfigurations(configuration))
            {
              this.liquidConfigurations[configuration.Name] =
                             new Tuple<T, string>(configuration, entry.FullName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates a compound configuration that we initialize with the default values.
    /// </summary>
    public void MakeNewEmptyConfigurationTemplateEntry()
    {
      // Has an empty file path, so SaveLiquidConfiguration cannot write it. It must be added after
      // each scan, because the scan clears the dictionary.
      T defaultTempConf = new T();
      defaultTempConf.Name = EmptyConfigurationTemplateName;
      this.liquidConfigurations[defaultTempConf.Name] = new Tuple<T, string>(defaultTempConf, string.Empty);
    }

    /// <summary>
    /// Find for each file within backing store a valid protocol file
    /// This method uses the function FindAllProtocols to find all possible protocoll files
    /// </summary>
    public void ScanBackingStoreForCompoundConfigurations(Func<T, bool> filterConfigurations = null)
    {
      // Clearing first means a missing folder leaves no configurations at all, the template entry
      // included.
      this.liquidConfigurations.Clear();
      DirectoryInfo rootDirInfo = new DirectoryInfo(CompoundConfigurationFilePath);
      if (!rootDirInfo.Exists)
      {
        MessageBox.Show("The directory that contain Valve-Compound-Configuration files does not exist!");
        return;
      }
      FindAllLiquidConfigurationFiles(rootDirInfo, this.FileExtensionOfSavedCompoundConfiguration, filterConfigurations);
    }

    /// <summary>
    /// A copy, in dictionary order.
    /// </summary>
    public IList<string> GetAllCompoundConfigurationNames()
    {
      return new List<string>(liquidConfigurations.Keys);
    }
  }
}
