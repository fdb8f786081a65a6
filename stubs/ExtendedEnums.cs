// Stand-in for the outside library ExtendedEnums, which no registry here serves.
// It holds only the members that Roboocyte2Tools calls, written here from those callers:
// attributes that describe the members of an enumeration, and the look-up of one from a value.
using System;

namespace ExtendedEnums
{
  /// <summary>
  /// Base class of the attributes that describe a member of an enumeration.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class EnumAttribute : Attribute
  {
  }

  public static class EnumExtensions
  {
    /// <summary>
    /// Returns the attribute of type T on the enumeration member of the given value, or null where it has none.
    /// </summary>
    public static T GetAttribute<T>(this Enum value) where T : EnumAttribute
    {
      return (T)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(T));
    }
  }
}
