/*
 * Describes properties of a type by name, element type name and array flag in a data contract
 * form. It also marks which property types are raw classes rather than built-in or dictionary
 * types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Welravia.Library.Utils;

namespace Controller.Offline
{
  [Serializable, DataContract]
  public class CExtPropertyDefinition
  {
    [DataMember]
    public string Property { get; set; }

    [DataMember]
    public string TypeName { get; set; }

    [DataMember]
    public bool IsEnumerable { get; set; }
    
    /// <summary>
    /// Not a data member, so data contract serialization does not carry it and it reads false on a
    /// deserialized instance.
    /// </summary>
    private bool m_isRawClass = false;
    
    public CExtPropertyDefinition() 
    {
      this.Init();
    }

    public CExtPropertyDefinition(string propName, Type mType) 
    {
      this.Init();

      Property = propName;

      // Arrays are described by their element type: string[] gives IsEnumerable true and TypeName
      // String. Other collections are not arrays, so List<int> gives List`1 with IsEnumerable
      // false.
      if (mType != null)
      {
        IsEnumerable = mType.IsArray;
        if (IsEnumerable)
          mType = mType.GetElementType();

        TypeName = mType.Name;
        
        m_isRawClass = !mType.IsPrimitive && mType.IsClass && !mType.IsEnum;

        // String, classes assignable from the listed value types such as object, and Dictionary<,>
        // types are cleared here; List<int> stays raw.
        if(m_isRawClass)
        {
          // Check against favored types that don't deserve a pojo
          if(mType.IsAssignableFrom(typeof(int)) ||  
            mType.IsAssignableFrom(typeof(string)) || 
            mType.IsAssignableFrom(typeof(float)) ||
            mType.IsAssignableFrom(typeof(bool)) ||
            mType.IsAssignableFrom(typeof(Double)) ||
            mType.IsAssignableFrom(typeof(short)) || 
            (mType.IsGenericType && mType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            )
            m_isRawClass = false;
        }
      }
    }

    protected void Init()
    {
      this.Property = null;
      this.TypeName = null;
      this.IsEnumerable = false;
      this.m_isRawClass = false;
    }

    public bool IsRawClassType()
    {
      return m_isRawClass;
    }
  }


  [Serializable, DataContract]
  public class CExtPropertyDefinitions
  {
    [DataMember]
    public List<CExtPropertyDefinition> Items { get; set;}

    public CExtPropertyDefinitions() 
    {
      this.Items = new List<CExtPropertyDefinition>();
    }

    public CExtPropertyDefinition Add(string propName, Type mType) 
    {
      CExtPropertyDefinition h = new CExtPropertyDefinition(propName, mType);
      
      // Items may have been set to null, or left null by deserialization, so it is recreated
      // before the add.
      if(this.Items == null)
        this.Items = new List<CExtPropertyDefinition>();

      this.Items.Add(h);
      return h;
    }
  }
}
