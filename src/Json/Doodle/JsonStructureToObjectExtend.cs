/*
 * Rebuilds typed objects from a generic JSON structure by reflection. FromJsonStructureToObject
 * reads JsonPort from T and hands the source to one of two recursive walkers, translateProperties
 * or translateFields. Each walker follows the shape of the target type: list types are rebuilt
 * element by element from the first generic argument, and dictionary types are instantiated and
 * filled using the second. Primitive values pass through, and other types are instantiated with
 * their public instance members filled from matching string keys. The walker picked at the top is
 * used at every depth, so attributes on nested types are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace Json.Doodle
{
    public static class JsonStructureToObjectExtend
    {
        /// <summary>
        /// Converts a generic JSON structure (nested lists, string-keyed dictionaries, primitives)
        /// into an instance of T. The JsonPort attribute is looked up on T, and the first one found
        /// decides whether fields or properties are written. Without the attribute, properties are
        /// used.
        /// </summary>
        public static T FromJsonStructureToObject<T>(this object source)
        {
            if (source == null)
                ThrowExceptionWhenSourceArgumentIsNull();

            // Passing true lets a JsonPort declared on a base class of T also count.
            object[] customAttrs = typeof(T).GetCustomAttributes(typeof(JsonPort), true);
            object dest = null;

            if (customAttrs != null && customAttrs.Length > 0)
            {
                // Only the first attribute's JsonPortType is consulted; any value other than Field
                // falls back to properties.
                if (customAttrs.Cast<JsonPort>().First().JsonPortType == JsonPortType.Field)
                {
                    dest = translateFields(typeof(T), source);
                }
                else
                {
                    dest = translateProperties(typeof(T), source);
                }
            }
            else
            {
                dest = translateProperties(typeof(T), source);
            }

            // The walkers build lists as List<object>, so a list result must be converted: for T =
            // List<int> and source [1, 2], the walker returns a List<object> holding 1 and 2,
            // which ConvertList turns into the typed list. A matching object or a dictionary is
            // cast, and anything else throws NotSupportedException.
            if (ConverterUtils.IsList(dest))
                return (T)ConverterUtils.ConvertList(dest, typeof(T));
            else if (ConverterUtils.IsOfType<T>(dest))
                return (T)dest;
            else if (ConverterUtils.IsDictionary(dest))
                return (T)dest;
            else
                throw new NotSupportedException("Not Supported +" + typeof(T).ToString());
        }


        private static void ThrowExceptionWhenSourceArgumentIsNull()
        {
            throw new ArgumentNullException("source", "The source object is null.");
        }

        /// <summary>
        /// Recursion is steered by targetType while obj is the JSON node at the same depth; list
        /// and dictionary cases are decided from the type, but the primitive pass-through is
        /// decided from the value.
        /// </summary>
        private static object translateProperties(Type targetType, object obj)
        {
            if (ConverterUtils.IsList(targetType))
            {
                IList list = obj as IList;
                List<object> l1 = list.Cast<object>().ToList();
                List<object> l2 = new List<object>();
                for (int i = 0; i < l1.Count; i++)
                {
                    // Each element is rebuilt as the list's first generic argument, e.g. Foo for
                    // List<Foo>, yet collected in a List<object> that the caller converts.
                    l2.Add( translateProperties(targetType.GetGenericArguments()[0], l1[i]));
                }
                return l2;
            }
            else if (ConverterUtils.IsDictionary(targetType))
            {
                Dictionary<string, object> dic = obj as Dictionary<string, object>;
                IDictionary containerDic = Activator.CreateInstance(targetType) as IDictionary;
                foreach (var key in dic.Keys)
                {
                    // The dictionary's second generic argument types every value; for
                    // Dictionary<string, List<int>> each value comes back as List<object> and is
                    // converted to List<int> before storing.
                    Type valueType = targetType.GetGenericArguments()[1];
                    object value = translateProperties(valueType, dic[key] );
                    containerDic[key] = ConverterUtils.IsList(valueType) ? ConverterUtils.ConvertList(value, valueType) : value;
                }
                return containerDic;
            }
            else if (ConverterUtils.IsPrimitiveType(obj))
            {
                return obj;
            }

            // A node equal to the string "null" produces a null reference instead of an instance.
            if (obj.Equals("null"))
            {
                return null;
            }

            Dictionary<string, object> d = obj as Dictionary<string, object>;
            // Activator.CreateInstance(Type) needs a public parameterless constructor on the
            // target type.
            object instance = Activator.CreateInstance(targetType);

            PropertyInfo[] props = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            for (int j = 0; j < props.Length; j++)
            {
                if (d.ContainsKey(props[j].Name) == true)
                {
                    object oo = d[props[j].Name];
                    oo = translateProperties(props[j].PropertyType, oo);
                    // Lists are converted to the property's exact list type; other values go
                    // through Convert.ChangeType, so a JSON number held as double 3.0 becomes 3
                    // for an int property.
                    oo = ConverterUtils.IsList(props[j].PropertyType) ? ConverterUtils.ConvertList(oo, props[j].PropertyType) : Convert.ChangeType(oo, props[j].PropertyType);
                    props[j].SetValue(instance, oo, null);
                }
                else
                {
                    // Properties with no matching key are set to null explicitly, which overwrites
                    // any value the constructor assigned.
                    props[j].SetValue(instance, null, null);
                }
            }

            return instance;
        }

          /// <summary>
          /// Same walk as translateProperties, but plain objects are filled through their public
          /// instance fields.
          /// </summary>
          private static object translateFields(Type targetType, object obj)
        {
            if (ConverterUtils.IsList(targetType))
            {
                IList list = obj as IList;
                List<object> l1 = list.Cast<object>().ToList();
                List<object> l2 = new List<object>();
                for (int i = 0; i < l1.Count; i++)
                {
                    l2.Add( translateFields(targetType.GetGenericArguments()[0], l1[i]));
                }
                return l2;
            }
            else if (ConverterUtils.IsDictionary(targetType))
            {
                Dictionary<string, object> dic = obj as Dictionary<string, object>;
                IDictionary containerDic = Activator.CreateInstance(targetType) as IDictionary;
                foreach (var key in dic.Keys)
                {
                    Type valueType = targetType.GetGenericArguments()[1];
                    object value = translateFields(valueType, dic[key] );
                    containerDic[key] = ConverterUtils.IsList(valueType) ? ConverterUtils.ConvertList(value, valueType) : value;
                }
                return containerDic;
            }
            else if (ConverterUtils.IsPrimitiveType(obj))
            {
                return obj;
            }

            if (obj.Equals("null"))
            {
                return null;
            }

            Dictionary<string, object> d = obj as Dictionary<string, object>;
            object instance = Activator.CreateInstance(targetType);

            FieldInfo[] props = targetType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            for (int j = 0; j < props.Length; j++)
            {
                if (d.ContainsKey(props[j].Name) == true)
                {
                    object oo = d[props[j].Name];
                    oo = translateFields(props[j].FieldType, oo);
                    oo = ConverterUtils.IsList(props[j].FieldType) ? ConverterUtils.ConvertList(oo, props[j].FieldType) : Convert.ChangeType(oo, props[j].FieldType);
                    props[j].SetValue(instance, oo);
                }
                else
                {
                    // Fields with no matching key are set to null, replacing constructor-assigned
                    // values.
                    props[j].SetValue(instance, null);
                }
            }

            return instance;
        }
    }
}
