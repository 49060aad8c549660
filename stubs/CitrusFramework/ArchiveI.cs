// Stand-in for CitrusFramework's ArchiveI: fills a command's public fields and properties from a reply's JsonObject.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace CitrusFramework
{
    public class ArchiveI
    {
        private readonly SimpleJson.JsonObject m_json;

        public ArchiveI(SimpleJson.JsonObject json)
        {
            m_json = json;
        }

        public void DoSomething(IProtocolMessageBase msg)
        {
            Fill(msg, m_json);
        }

        // Each public field or settable property takes the value under its exact name, when there is one.
        private static void Fill(object target, IDictionary<string, object> json)
        {
            if (target == null || json == null)
            {
                return;
            }
            Type type = target.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly && json.TryGetValue(field.Name, out object value))
                {
                    object converted = ConvertValue(value, field.FieldType);
                    if (converted != null || !field.FieldType.IsValueType)
                    {
                        field.SetValue(target, converted);
                    }
                }
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetSetMethod() != null && property.GetIndexParameters().Length == 0
                    && json.TryGetValue(property.Name, out object value))
                {
                    object converted = ConvertValue(value, property.PropertyType);
                    if (converted != null || !property.PropertyType.IsValueType)
                    {
                        property.SetValue(target, converted);
                    }
                }
            }
        }

        // Numbers, strings and bools convert to the member's type; enums come from a number or a name; lists are
        // filled item by item; a nested JsonObject fills a new object of the member's type.
        private static object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                return null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value) && !(value is IList))
            {
                return value;
            }
            if (type.IsEnum)
            {
                if (value is string name)
                {
                    return Enum.Parse(type, name, true);
                }
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            if (value is IList items && typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                Type itemType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(ConvertValue(item, itemType));
                }
                return list;
            }
            if (value is IDictionary<string, object> json && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object result = Activator.CreateInstance(type);
                Fill(result, json);
                return result;
            }
            throw new InvalidCastException("Cannot set a " + type.Name + " from " + value.GetType().Name);
        }
    }
}
