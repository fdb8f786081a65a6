/*
 * Value type reading rinse coordinates from one config section, with 0 for any absent key.
 */
using Nini.Config;

namespace Roboocyte2Tools.GilsonAutomaticLiquidHandler
{
  public struct RinseType
  {
    public int XPosL;
    public int XPosR;
    public int YPos;
    public int ZPos;
    public int DX;
    public int DZ;

    public RinseType(IConfig cfgSectionRinse)
    {
      // The keys are XPosl and XPosr with lower-case suffixes, while the fields use upper case.
      XPosL = cfgSectionRinse.GetInt("XPosl", 0);
      XPosR = cfgSectionRinse.GetInt("XPosr", 0);
      YPos = cfgSectionRinse.GetInt("YPos", 0);
      ZPos = cfgSectionRinse.GetInt("ZPos", 0);
      DX = cfgSectionRinse.GetInt("DX", 0);
      DZ = cfgSectionRinse.GetInt("DZ", 0);
    }

  }
}
