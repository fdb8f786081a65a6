/*
 * Value type holding the X, Y and Z position of one TPort, read from a config section with 0 for
 * any missing key.
 */
using Nini.Config;

namespace Roboocyte2Tools.GilsonAutomaticLiquidHandler
{
  public struct TPortType
  {
    public int XPos;
    public int YPos;
    public int ZPos;

    public TPortType(IConfig cfgSectionTPort)
    {
      XPos = cfgSectionTPort.GetInt("XPos", 0);
      YPos = cfgSectionTPort.GetInt("YPos", 0);
      ZPos = cfgSectionTPort.GetInt("ZPos", 0);
    }


    /// <summary>
    /// Does the same reads as the constructor, but works on an existing value such as an array
    /// element.
    /// </summary>
    public void SetConfig(IConfig cfgSectionTPort)
    {
      XPos = cfgSectionTPort.GetInt("XPos", 0);
      YPos = cfgSectionTPort.GetInt("YPos", 0);
      ZPos = cfgSectionTPort.GetInt("ZPos", 0);
    }
  }
}
