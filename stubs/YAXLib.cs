// Stand-in for the outside library YAXLib, which no registry here serves.
// It holds only the members that Roboocyte2Tools calls, written here from those callers:
// a reflection-based XML serializer that honours the YAX attributes which the configuration classes carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace YAXLib
{
  public enum YAXSerializationFields
  {
    /// <summary>
    /// Only the fields and properties, public or not, that carry YAXSerializableField.
    /// A type without YAXSerializableType has its public properties serialized.
    /// </summary>
    AttributedFieldsOnly
  }

  public enum YAXCollectionSerializationTypes
  {
    /// <summary>
    /// Each item of the collection is an element of its own.
    /// </summary>
    Recursive
  }

  public enum YAXExceptionHandlingPolicies
  {
    ThrowErrorsOnly
  }

  public enum YAXExceptionTypes
  {
    Error
  }

  public enum YAXSerializationOptions
  {
    DontSerializeNullObjects
  }

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
  public class YAXSerializableTypeAttribute : Attribute
  {
    public YAXSerializationFields FieldsToSerialize { get; set; }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class YAXSerializableFieldAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class YAXDontSerializeAttribute : Attribute
  {
  }

  /// <summary>
  /// The name of the element that a member is written to.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class YAXSerializeAsAttribute : Attribute
  {
    public string SerializeAs { get; private set; }

    public YAXSerializeAsAttribute(string serializeAs)
    {
      SerializeAs = serializeAs;
    }
  }

  /// <summary>
  /// The name that a member of an enumeration is written as.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class YAXEnumAttribute : Attribute
  {
    public string Alias { get; private set; }

    public YAXEnumAttribute(string alias)
    {
      Alias = alias;
    }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class YAXCollectionAttribute : Attribute
  {
    public YAXCollectionSerializationTypes SerializationType { get; private set; }
    /// <summary>
    /// The name of the element of each item; the name of the item type by default.
    /// </summary>
    public string EachElementName { get; set; }
    /// <summary>
    /// Whether the count of the items is written in the attribute "size".
    /// </summary>
    public bool SerializeSizeInAttribute { get; set; }

    public YAXCollectionAttribute(YAXCollectionSerializationTypes serializationType)
    {
      SerializationType = serializationType;
    }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class YAXDictionaryAttribute : Attribute
  {
    /// <summary>
    /// The names of the element of each key-value pair and of its key and value.
    /// </summary>
    public string EachPairName { get; set; }
    public string KeyName { get; set; }
    public string ValueName { get; set; }
    /// <summary>
    /// Whether the count of the pairs is written in the attribute "size".
    /// </summary>
    public bool SerializeSizeInAttribute { get; set; }

    public YAXDictionaryAttribute()
    {
      EachPairName = "KeyValuePair";
      KeyName = "Key";
      ValueName = "Value";
    }
  }

  /// <summary>
  /// Writes an object of the given type to XML and reads it back: values of simple types (numbers, strings, dates and
  /// enumerations) as the text of their element, lists and dictionaries as an element each item, other objects as an
  /// element each member. The stand-in throws every error that it meets and never writes a null member.
  /// </summary>
  public class YAXSerializer
  {
    private readonly Type type;

    public YAXSerializer(Type type)
    {
      this.type = type;
    }

    /// <summary>
    /// The policy, exception type and options are ignored here: this stub always throws and never
    /// writes a null member, whatever is passed, unlike YAXLib, which acts on these arguments.
    /// </summary>
    public YAXSerializer(Type type, YAXExceptionHandlingPolicies exceptionPolicy, YAXExceptionTypes defaultExceptionType,
                         YAXSerializationOptions serializationOptions)
      : this(type)
    {
    }

    public void Serialize(object obj, XmlWriter writer)
    {
      ToElement(type.Name, type, obj, null).WriteTo(writer);
    }

    public object DeserializeFromFile(string fileName)
    {
      return FromElement(XElement.Load(fileName), type, null);
    }

    private static XElement ToElement(string name, Type valueType, object value, MemberInfo member)
    {
      XElement element = new XElement(name);
      YAXCollectionAttribute collection = GetCollectionAttribute(member);
      YAXDictionaryAttribute dictionary = GetDictionaryAttribute(member);
      if (IsSimple(valueType))
      {
        element.Value = ToText(value);
      }
      else if (value is IDictionary)
      {
        Type[] pairTypes = valueType.GetGenericArguments();
        foreach (DictionaryEntry pair in (IDictionary)value)
        {
          element.Add(new XElement(dictionary.EachPairName, ToElement(dictionary.KeyName, pairTypes[0], pair.Key, null),
                                   ToElement(dictionary.ValueName, pairTypes[1], pair.Value, null)));
        }
      }
      else if (value is IList)
      {
        Type itemType = valueType.GetGenericArguments()[0];
        foreach (object item in (IList)value)
        {
          element.Add(ToElement(collection.EachElementName ?? itemType.Name, itemType, item, null));
        }
      }
      else
      {
        foreach (MemberInfo serializedMember in GetSerializedMembers(valueType))
        {
          object memberValue = GetValue(serializedMember, value);
          if (memberValue != null)
            element.Add(ToElement(GetElementName(serializedMember), GetMemberType(serializedMember), memberValue, serializedMember));
        }
      }
      if (collection.SerializeSizeInAttribute || dictionary.SerializeSizeInAttribute)
        element.SetAttributeValue("size", ((ICollection)value).Count);
      return element;
    }

    private static object FromElement(XElement element, Type valueType, MemberInfo member)
    {
      if (IsSimple(valueType))
        return FromText(element.Value, valueType);
      object value = Activator.CreateInstance(valueType, true);
      YAXDictionaryAttribute dictionary = GetDictionaryAttribute(member);
      if (value is IDictionary)
      {
        Type[] pairTypes = valueType.GetGenericArguments();
        foreach (XElement pair in element.Elements(dictionary.EachPairName))
        {
          ((IDictionary)value).Add(FromElement(pair.Element(dictionary.KeyName), pairTypes[0], null),
                                   FromElement(pair.Element(dictionary.ValueName), pairTypes[1], null));
        }
      }
      else if (value is IList)
      {
        Type itemType = valueType.GetGenericArguments()[0];
        foreach (XElement item in element.Elements(GetCollectionAttribute(member).EachElementName ?? itemType.Name))
        {
          ((IList)value).Add(FromElement(item, itemType, null));
        }
      }
      else
      {
        foreach (MemberInfo serializedMember in GetSerializedMembers(valueType))
        {
          XElement memberElement = element.Element(GetElementName(serializedMember));
          if (memberElement != null)
            SetValue(serializedMember, value, FromElement(memberElement, GetMemberType(serializedMember), serializedMember));
        }
      }
      return value;
    }

    private static IEnumerable<MemberInfo> GetSerializedMembers(Type valueType)
    {
      YAXSerializableTypeAttribute typeAttribute = GetAttribute<YAXSerializableTypeAttribute>(valueType);
      bool attributedOnly = typeAttribute != null && typeAttribute.FieldsToSerialize == YAXSerializationFields.AttributedFieldsOnly;
      BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (attributedOnly ? BindingFlags.NonPublic : 0);
      return valueType.GetMembers(flags).Where(member =>
        ((member is FieldInfo && attributedOnly)
         || (member is PropertyInfo && ((PropertyInfo)member).CanWrite && ((PropertyInfo)member).GetIndexParameters().Length == 0))
        && (!attributedOnly || member.IsDefined(typeof(YAXSerializableFieldAttribute), true))
        && !member.IsDefined(typeof(YAXDontSerializeAttribute), true));
    }

    private static bool IsSimple(Type valueType)
    {
      return valueType.IsPrimitive || valueType.IsEnum || valueType == typeof(string) || valueType == typeof(decimal)
             || valueType == typeof(DateTime);
    }

    private static string ToText(object value)
    {
      if (value is DateTime)
        return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
      if (value is Enum)
      {
        YAXEnumAttribute alias = GetAttribute<YAXEnumAttribute>(value.GetType().GetField(value.ToString()));
        return alias != null ? alias.Alias : value.ToString();
      }
      return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static object FromText(string text, Type valueType)
    {
      if (valueType == typeof(DateTime))
        return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
      if (valueType.IsEnum)
        return Enum.GetValues(valueType).Cast<object>().First(value => ToText(value) == text);
      return Convert.ChangeType(text, valueType, CultureInfo.InvariantCulture);
    }

    private static T GetAttribute<T>(MemberInfo member) where T : Attribute
    {
      return member == null ? null : (T)Attribute.GetCustomAttribute(member, typeof(T));
    }

    private static string GetElementName(MemberInfo member)
    {
      YAXSerializeAsAttribute serializeAs = GetAttribute<YAXSerializeAsAttribute>(member);
      return serializeAs != null ? serializeAs.SerializeAs : member.Name;
    }

    private static YAXCollectionAttribute GetCollectionAttribute(MemberInfo member)
    {
      return GetAttribute<YAXCollectionAttribute>(member) ?? new YAXCollectionAttribute(YAXCollectionSerializationTypes.Recursive);
    }

    private static YAXDictionaryAttribute GetDictionaryAttribute(MemberInfo member)
    {
      return GetAttribute<YAXDictionaryAttribute>(member) ?? new YAXDictionaryAttribute();
    }

    private static Type GetMemberType(MemberInfo member)
    {
      return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
    }

    private static object GetValue(MemberInfo member, object obj)
    {
      return member is FieldInfo ? ((FieldInfo)member).GetValue(obj) : ((PropertyInfo)member).GetValue(obj);
    }

    private static void SetValue(MemberInfo member, object obj, object value)
    {
      if (member is FieldInfo)
        ((FieldInfo)member).SetValue(obj, value);
      else
        ((PropertyInfo)member).SetValue(obj, value);
    }
  }
}
