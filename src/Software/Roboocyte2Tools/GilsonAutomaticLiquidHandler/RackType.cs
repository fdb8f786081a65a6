/*
 * Holds one rack's grid layout, read from a config section whose name matched
 * rgxToDetectRackSection. Any key missing from the section becomes 0.
 */
using Nini.Config;
using System.Text.RegularExpressions;

namespace Roboocyte2Tools.GilsonAutomaticLiquidHandler
{
  public class RackType
  {
    /// <summary>
    /// GilsonALH tests section names with IsMatch, so the pattern only needs to occur somewhere in
    /// the name.
    /// </summary>
    public static Regex rgxToDetectRackSection = new Regex(@"Rack\s*\d+");
    public string Name;
    public int Rows;
    public int Columns;
    public int RowDistance;
    public int RowOffset;
    public int ColumnDistance;
    public int ColumnOffset;
    public int DownPos;

    public RackType(IConfig cfgSectionRack, string rackName)
    {
      Name = rackName;
      Rows = cfgSectionRack.GetInt("Rows", 0);
      Columns = cfgSectionRack.GetInt("Columns", 0);
      RowDistance = cfgSectionRack.GetInt("RowDistance", 0);
      RowOffset = cfgSectionRack.GetInt("RowOffset", 0);
      ColumnDistance = cfgSectionRack.GetInt("ColumnDistance", 0);
      ColumnOffset = cfgSectionRack.GetInt("ColumnOffset", 0);
      DownPos = cfgSectionRack.GetInt("DownPos", 0);
    }
  }
}
