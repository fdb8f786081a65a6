using System;
using ExtendedEnums;
using YAXLib;

namespace Roboocyte2Tools.LiquidSetup
{
  /// <summary>
  /// Each member's attribute gives its display name and its power of ten relative to mol. The
  /// YAXEnum names are what appears in saved files, so renaming them breaks loading older files.
  /// </summary>
  public enum ConcentrationUnit : int
  {
    [YAXEnum("mM")]
    [ConcentrationUnitAttribute(UnitName = "mM", ConversionFactorPowerOf10 = -3)]
    milliMol = 0,
    [YAXEnum("µM")]
    [ConcentrationUnitAttribute(UnitName = "µM", ConversionFactorPowerOf10 = -6)]
    mikroMol = 1,
    [YAXEnum("nM")]
    [ConcentrationUnitAttribute(UnitName = "nM", ConversionFactorPowerOf10 = -9)]
    nanoMol = 2,
    [YAXEnum("pM")]
    [ConcentrationUnitAttribute(UnitName = "pM", ConversionFactorPowerOf10 = -12)]
    pikoMol = 3,
  }

  public class ConcentrationUnitAttribute : EnumAttribute
  {
    public string UnitName { get; set; }
    public int ConversionFactorPowerOf10 { get; set; }

    public ConcentrationUnitAttribute()
      : base()
    {
    }
  }

  public static class ConcentrationUnitUtilities
  {
    /// <summary>
    /// Exact, case-sensitive match on the attribute's UnitName, for example "µM" with the micro
    /// sign.
    /// </summary>
    public static ConcentrationUnit GetUnitFromName(string unitName)
    {
      foreach (ConcentrationUnit unit in Enum.GetValues(typeof(ConcentrationUnit)))
      {
        if (unit.GetUnitName() == unitName)
          return unit;
      }

      // Every unmatched string, including null, ends here.
      throw new ArgumentOutOfRangeException("unitName", "The given string representation could not mapped to a unit of concentration known by the application.");
    }

    /// <summary>
    /// Returns the UnitName associated with the enumeration value.
    /// </summary>
    /// <param name="concentrationUnit"></param>
    /// <returns></returns>
    public static string GetUnitName(this Enum concentrationUnit)
    {
      return concentrationUnit.GetAttribute<ConcentrationUnitAttribute>().UnitName;
    }

    public static int GetConversionFactorPowerOf10(this Enum concentrationUnit)
    {
      return concentrationUnit.GetAttribute<ConcentrationUnitAttribute>().ConversionFactorPowerOf10;
    }

    /// <summary>
    /// Picks the unit that brings the value's order of magnitude closest to zero without going
    /// below it. Example: (0.002, mM) has value exponent -3, and -3 + (-3) = -6. The residual is -3
    /// for mM and 0 for µM, so µM wins and 0.002 * 10^3 gives (2, µM). (1500, mM) stays (1500, mM).
    /// </summary>
    public static Tuple<decimal, ConcentrationUnit> NormalizeValueAndUnit(Tuple<decimal, ConcentrationUnit> measurement)
    {
      // using aliases for names pointing to the same values of the parameter tuple:
      decimal value = measurement.Item1;
      // Math.Log10 works on double, so the exponent is only approximate. The value that is
      // returned is still scaled exactly in decimal.
      ConcentrationUnit unit = measurement.Item2;

      // calc the exponent on base 10 myself because there is no computable method in the math library
      // cast to a value type double is done explicitely because we do not need the precise results and there are no implicit or explicit casts for decimal to int
      // the exponent is the one of the magnitude; zero has none and keeps its unit
      int valueExponent = value == 0M ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(decimal.ToDouble(value))));
      // compare the nearness of the hypothetic aggregated number to the next lower smaller unit
      // magnitude means that we can ignore any sign and just compare the distance on a path thru zero
      int minimalAbsoluteMagnitude = Math.Abs(valueExponent);
      // From here on valueExponent is the magnitude in mol, so candidates are compared on one
      // common scale.
      valueExponent += unit.GetConversionFactorPowerOf10();
      ConcentrationUnit minimalUnit = unit;
      // Candidates are visited in enum order (mM, µM, nM, pM). A tie does not replace the current
      // choice, so on equal distance the unit found first, or the given unit, is kept.
      foreach (ConcentrationUnit candidateUnit in Enum.GetValues(typeof(ConcentrationUnit)))
      {
        int residual = valueExponent - candidateUnit.GetConversionFactorPowerOf10();
        if (Math.Abs(minimalAbsoluteMagnitude) > Math.Abs(residual))
        {
          // the current minimum is not good enough: set current as new minimum
          if (minimalAbsoluteMagnitude > 0 && residual < 0)
          {
            // because the minimum is greater zero and the desired path overcrosses zero then ignore this candidate
            continue;
          }
          minimalAbsoluteMagnitude = residual;
          minimalUnit = candidateUnit;
        }
      }
      // Scale the value with the distance between the given unit and the chosen unit
      {
        // Example: from mM (-3) to µM (-6) the factor is Power(3) = 1000.
        decimal minimalFactoredValue = value * ConcentrationUnitUtilities.Power(unit.GetConversionFactorPowerOf10() - minimalUnit.GetConversionFactorPowerOf10());
        return new Tuple<decimal, ConcentrationUnit>(minimalFactoredValue, minimalUnit);
      }
    }

    /// <summary>
    /// Example: (2, µM) with target nM gives a difference of -6 - (-9) = 3, so the result is 2000.
    /// Converting to a larger unit uses a negative exponent and divides.
    /// </summary>
    public static decimal GetValueForUnit(Tuple<decimal, ConcentrationUnit> measurement, ConcentrationUnit targetUnit)
    {
      // using aliases for names pointing to the same values of the parameter tuple:
      decimal value = measurement.Item1;
      ConcentrationUnit unit = measurement.Item2;
      int magnitudeExponentDifference = unit.GetConversionFactorPowerOf10() - targetUnit.GetConversionFactorPowerOf10();
      value *= ConcentrationUnitUtilities.Power(magnitudeExponentDifference);
      return value;
    }

    /// <summary>
    /// Math class has a method computing the value of an integer to the power of another.
    /// Other alternative functions are given for float, double and decimal arguments but
    /// not for integral types. We need a function for decimal and same exponent in each call.
    /// Known solutions are such of
    /// http://stackoverflow.com/questions/383587/how-do-you-do-integer-exponentiation-in-c
    /// but how to call "(int)Math.Pow(baseValue, exponent)" without the need for a cast.
    /// </summary>
    /// <param name="exp">The integer value (positive or negative) to compute base raised to the power of.</param>
    /// <param name="powBase">
    /// (optional) Base value to which the exponent shall be applied. Default is 10.
    /// </param>
    /// <returns></returns>
    public static decimal Power(int exp, decimal powBase = 10M)
    {
      // A negative exponent is computed as 1 / base^|exp|, so Power(-3) gives 0.001. exp 0 gives
      // 1.
      bool isNegative = false;
      decimal result = 1M;
      if (exp < 0)
      {
        isNegative = true;
        exp = -exp;
      }
      // Repeated decimal multiplication keeps the result exact. With base 10, decimal overflows
      // past about 10^28. Unit differences here are at most 9.
      for (int i = 0; i < exp; i++)
      {
        result *= powBase;
      }
      if (isNegative)
      {
        return 1M / result;
      }
      else
        return result;
    }
  }
}
