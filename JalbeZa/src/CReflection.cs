/*
 * Turns an enum type into a list of value and label pairs. GetAllEnumValueNameDescription reads
 * the enum's public static fields by reflection and wraps each boxed value, with its [Description]
 * text or else the field name, in a CEnumValueNameDescription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace JalbeZa
{
    /// <summary>
    /// 열거형 필드 하나의 값과 Description
    /// </summary>
    public class CEnumValueNameDescription
    {
        public CEnumValueNameDescription(object Value, string Description)
        {
            this.Value = Value;
            this.Description = Description;
        }

        public object Value { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Converts the boxed enum value to its underlying number, so ClientAppType.Wp gives 12.
        /// Convert.ToInt32 throws OverflowException if that number does not fit in an int.
        /// </summary>
        public int ValueInt32
        {
            get { return Convert.ToInt32(Value); }
        }
    }

    public class CReflection
    {
        /// <summary>
        /// 열거형의 모든 필드를 선언 순서대로, [Description]의 값과 함께 (없으면 필드 이름) 리턴한다.
        /// </summary>
        public static List<CEnumValueNameDescription> GetAllEnumValueNameDescription(Type EnumType)
        {
            List<CEnumValueNameDescription> aResult = new List<CEnumValueNameDescription>();
            // An enum's members are its public static fields. The instance field that holds the
            // number is left out by these flags.
            foreach (FieldInfo Field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DescriptionAttribute[] aAttr = (DescriptionAttribute[])Field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                // GetValue(null) works because the fields are static. When a field has several
                // Description attributes, the first one found is used.
                aResult.Add(new CEnumValueNameDescription(Field.GetValue(null), aAttr.Length > 0 ? aAttr[0].Description : Field.Name));
            }
            return aResult;
        }
    }
}
