/*
 * Value type holding the rinse and drain coordinates of the rinse station, read from one config
 * section, with 0 for any absent key.
 */
using Nini.Config;

namespace Roboocyte2Tools.GilsonAutomaticLiquidHandler
{
  public struct RinseStationType
  {
    public int XPos;
    public int YPos;
    public int ZPos;
    public int DrainXPos;
    public int DrainYPos;
    public int DrainZPos;

    public RinseStationType(IConfig cfgSectionRinseStation)
    {
      // The rinse keys carry a Rinse prefix that the field names lack.
      XPos = cfgSectionRinseStation.GetInt("RinseXPos", 0);
      YPos = cfgSectionRinseStation.GetInt("RinseYPos", 0);
      ZPos = cfgSectionRinseStation.GetInt("RinseZPos", 0);
      DrainXPos = cfgSectionRinseStation.GetInt("DrainXPos", 0);
      DrainYPos = cfgSectionRinseStation.GetInt("DrainYPos", 0);
      DrainZPos = cfgSectionRinseStation.GetInt("DrainZPos", 0);
    }
  }
}
