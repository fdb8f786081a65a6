/*
 * Checks the four concentration units: their short names, the look-up of a unit from its name,
 * powers of ten, conversion between units, and normalization of a value to a fitting unit.
 */
using System;
using Roboocyte2Tools.LiquidSetup;
using Xunit;

namespace Roboocyte2Tools.Tests
{
  public class ConcentrationUnitTests
  {
    [Fact]
    public void NamesPowersAndConversionsOfTheUnits()
    {
      Assert.Equal(new[] { "mM", "µM", "nM", "pM" }, new[] { ConcentrationUnit.milliMol.GetUnitName(), ConcentrationUnit.mikroMol.GetUnitName(),
                                                         ConcentrationUnit.nanoMol.GetUnitName(), ConcentrationUnit.pikoMol.GetUnitName() });
      Assert.Equal(ConcentrationUnit.nanoMol, ConcentrationUnitUtilities.GetUnitFromName("nM"));
      Assert.Equal(-12, ConcentrationUnit.pikoMol.GetConversionFactorPowerOf10());
      // 2 mM in µM is 2 × 1000 = 2000. Normalizing 1500 µM moves one step up, to 1.5 mM.
      Assert.Equal(2000M, ConcentrationUnitUtilities.GetValueForUnit(Tuple.Create(2M, ConcentrationUnit.milliMol), ConcentrationUnit.mikroMol));
      Assert.Equal(Tuple.Create(1.5M, ConcentrationUnit.milliMol),
                   ConcentrationUnitUtilities.NormalizeValueAndUnit(Tuple.Create(1500M, ConcentrationUnit.mikroMol)));
    }

    [Fact]
    public void NormalizesDownwardsZeroAndNegativeValuesAndRefusesUnknownNames()
    {
      // A value below 1 moves down a unit (0.05 mM becomes 50 µM), and 150000 pM becomes 150 nM.
      // Zero keeps its unit, and a negative value normalizes by its size but keeps its sign.
      Assert.Equal(Tuple.Create(50M, ConcentrationUnit.mikroMol),
                   ConcentrationUnitUtilities.NormalizeValueAndUnit(Tuple.Create(0.05M, ConcentrationUnit.milliMol)));
      Assert.Equal(Tuple.Create(150M, ConcentrationUnit.nanoMol),
                   ConcentrationUnitUtilities.NormalizeValueAndUnit(Tuple.Create(150000M, ConcentrationUnit.pikoMol)));
      Assert.Equal(Tuple.Create(0M, ConcentrationUnit.nanoMol),
                   ConcentrationUnitUtilities.NormalizeValueAndUnit(Tuple.Create(0M, ConcentrationUnit.nanoMol)));
      Assert.Equal(Tuple.Create(-1.5M, ConcentrationUnit.milliMol),
                   ConcentrationUnitUtilities.NormalizeValueAndUnit(Tuple.Create(-1500M, ConcentrationUnit.mikroMol)));
      Assert.Equal(0.002M, ConcentrationUnitUtilities.GetValueForUnit(Tuple.Create(2M, ConcentrationUnit.mikroMol), ConcentrationUnit.milliMol));
      // The exponent comes first and the base second: Power(3, 2M) is 2 cubed, which is 8.
      Assert.Equal(8M, ConcentrationUnitUtilities.Power(3, 2M));
      // An unknown unit name throws rather than falling back to some default unit.
      Assert.Throws<ArgumentOutOfRangeException>(() => ConcentrationUnitUtilities.GetUnitFromName("mol"));
    }
  }
}
