using YAXLib;

namespace Roboocyte2Tools.LiquidSetup
{
  /// <summary>
  /// A compound with DefaultCompoundName, DefaultConcentration and DefaultUnitOfConcentration
  /// counts as "nothing stored". A real compound named "empty" cannot be told apart from that
  /// state.
  /// </summary>
  public class CompoundInfo
  {
    /// <summary>
    /// The default value for the compound name property is the special name "empty"
    /// that indicates that the Compound is not defined well.
    /// </summary>
    public static readonly string DefaultCompoundName = "empty";
    /// <summary>
    /// The default value for the concentration property is zero.
    /// <seealso cref="UnitOfConcentration"/>
    /// </summary>
    public static readonly decimal DefaultConcentration = new decimal(0.0);
    /// <summary>
    /// The default value for the unit of concentration property is milli mol.
    /// <seealso cref="Concentration"/>
    /// </summary>
    public static readonly ConcentrationUnit DefaultUnitOfConcentration = ConcentrationUnit.milliMol;
    
    /// <summary>
    /// The name of the Compound that is stored inside of the Well of the Rack.
    /// 
    /// <seealso cref="Concentration"/>
    /// </summary>
    public string CompoundName { get; set; }
    /// <summary>
    /// Strength of the Compound inside of the Well of the Rack measured in some Unit.
    /// <seealso cref="UnitOfConcentration"/>
    /// </summary>
    public decimal Concentration { get; set; }
    /// <summary>
    /// The Unit of the Concentration.
    /// <seealso cref="Concentration"/>
    /// </summary>
    public ConcentrationUnit UnitOfConcentration { get; set; }

    /// <summary>
    /// Default constructor sets the Compounds name, Concentration and Unit of the Concentration to 
    /// their defined default values (<seealso cref="DefaultCompoundName"/>, 
    /// <seealso cref="DefaultConcentration"/>, <seealso cref="DefaultUnitOfConcentration"/>). <p>
    /// Given the case that the Compounds name, Concentration and Unit of the Concentration are 
    /// initialized with their defaults the Compound indicates that there is nothing stored inside 
    /// of the Well of the Rack.
    /// </summary>
    public CompoundInfo()
      : this(DefaultCompoundName, DefaultConcentration, DefaultUnitOfConcentration)
    {
    }

    /// <summary>
    /// Values are stored as given, with no check for null names or negative concentrations.
    /// </summary>
    public CompoundInfo(string compoundName, decimal concentration, ConcentrationUnit unitOfConcentration)
    {
      CompoundName = compoundName;
      Concentration = concentration;
      UnitOfConcentration = unitOfConcentration;
    }

    /// <summary>
    /// Resets in place rather than replacing the object, so lists that hold this instance see the
    /// cleared state.
    /// </summary>
    public void Clear()
    {
      CompoundName = DefaultCompoundName;			 // falls noch nicht gesetzt
      Concentration = CompoundInfo.DefaultConcentration;				 // falls noch nicht gesetzt
      UnitOfConcentration = CompoundInfo.DefaultUnitOfConcentration;  // falls noch nicht gesetzt
    }
  }
}
