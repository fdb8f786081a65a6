using System;
namespace Roboocyte2Tools.LiquidSetup
{
	/// <summary>
	/// Interface for a class that stores config settings for an application.
	/// </summary>
	public interface ICompoundConfiguration
	{
		/// <summary>
		/// The version of the file loaded. If the value is lower than the CurrentlyUsedFileVersion you might have to notify
		/// the user that a new file has been created because certain properties are not defined.
		/// </summary>
		/// <value>The version of the file format used.</value>
		int FileVersion{get;set;}
		
		/// <summary>
		/// Gets or sets the name of the configuration e.g. Grip Speeds.
		/// </summary>
		/// <value>The name of the configuration.</value>
		string Name {get;set;}
		
		/// <summary>
		/// Gets or sets the name of the program that the configuration should be loaded with. e.g. Roboocyte2 Grip Timings Tool.
		/// </summary>
		/// <value>The name of the program that the configuration is intended for.</value>
		string ProgramName {get;set;}
		
		
		/// <summary>
		/// Gets or sets the version of the program that the configuration should be loaded with.
		/// </summary>
		/// <value>The version of the program that the configuration is intended for.</value>
		string ProgramVersion {get;set;}
		
		/// <summary>
		/// Gets or sets the date that the configuration was first created.
		/// </summary>
		/// <value>The date that the configuration was created.</value>
		DateTime Date {get;set;}
		

		
		/// <summary>
		/// Gets the most recent file version that the class was built with. This is used to check if the 
		/// 
		/// FileVersion property is outofdate.
		/// </summary>
		/// <value>The currently used file version.</value>
		int CurrentlyUsedFileVersion {get;}
		
		/// <summary>
		/// Gets the type of the compound configuration class.
		/// </summary>
		/// <value>The type of the compount configuration class.</value>
		Type CompoundConfigurationType {get;}
		
		/// <summary>
		/// Gets the file extension. This should be in the format of ".ext".
		/// </summary>
		/// <value>The file extension for saved objects of this type.</value>
		string FileExtension{get;}
	}
}
