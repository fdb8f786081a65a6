/*
 * Value type holding the tray's offsets, width and ZUp, read from one config section with 0 for
 * any missing key.
 */
using Nini.Config;

namespace Roboocyte2Tools.GilsonAutomaticLiquidHandler
{
  public struct TrayType
  {
    public int XOffset;
    public int YOffset;
    public int Width;
    public int ZUp;

    public TrayType(IConfig cfgSectionTray)
    {
      XOffset = cfgSectionTray.GetInt("XOffset", 0);
      YOffset = cfgSectionTray.GetInt("YOffset", 0);
      Width = cfgSectionTray.GetInt("Width", 0);
      ZUp = cfgSectionTray.GetInt("ZUp", 0);
    }

  }
}
