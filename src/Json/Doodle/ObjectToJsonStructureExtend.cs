/*
 * Flattens an object graph into a generic JSON structure of List<object>, Dictionary<string,
 * object> and primitive values. FromObjectToJsonStructure reads JsonPort from the runtime type of
 * the root and picks translateProperties or translateFields. The chosen walker then recurses
 * through lists, dictionaries and members, and is used at every depth. Other objects become
 * dictionaries keyed by public instance property or field names, the same keys
 * FromJsonStructureToObject matches members by.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace Json.Doodle
{
    public static class ObjectToJsonStructureExtend
    {
        public static object FromObjectToJsonStructure(this object source)
        {
            if (source == null)
                ThrowExceptionWhenSourceArgumentIsNull();

            // source.GetType() means the attribute is looked up on the runtime type, not the
            // static type the caller holds, and inherited attributes count.
            object[] customAttrs = source.GetType().GetCustomAttributes(typeof(JsonPort), true);

            if (customAttrs != null && customAttrs.Length > 0)
            {
                // Only the first attribute is consulted; values other than Field use properties.
                if (customAttrs.Cast<JsonPort>().First().JsonPortType == JsonPortType.Field)
                {
                    return translateFields(source);
                }
                else
                {
                    return translateProperties(source);
                }
            }
            else
            {
                return translateProperties(source);
            }
        }

        private static void ThrowExceptionWhenSourceArgumentIsNull()
        {
            throw new ArgumentNullException("source", "Unable to convert object to a dictionary. The source object is null.");
        }

        private static object translateProperties(object obj)
        {
            
            // Each value is classified in turn as list, dictionary, primitive or plain object; a
            // list becomes a new List<object> of translated elements.
            if (ConverterUtils.IsList(obj))
            {
                IList list = obj as IList;
                List< object> l1 = list.Cast<object>().ToList();
                List<object> l2 = new List<object>();
                for (int i = 0; i < l1.Count; i++)
                {
                    l2.Add(translateProperties(l1[i]));
                }
                return l2;
            }
            else if (ConverterUtils.IsDictionary(obj))
            {
                IDictionary d = obj as IDictionary;
                // Keys are copied as strings before iterating, so a dictionary with non-string
                // keys throws InvalidCastException here; keys such as "a" and "b" reappear
                // unchanged in the new dictionary.
                List<string> keys = d.Keys.Cast<string>().ToList();
                Dictionary<string, object> newdic = new Dictionary<string, object>();
                foreach (string key in keys)
                {
                    newdic[key] = translateProperties(d[key]);
                }
                return newdic;
            }
            else if (ConverterUtils.IsPrimitiveType(obj))
            {
                return obj;
            }

            Dictionary<string, object> newDic = new Dictionary<string, object>();
            // Only public instance properties are read, each through its getter, and each becomes
            // one entry named after the property.
            PropertyInfo[] props = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            for (int j = 0; j < props.Length; j++)
            {
                // The property value is passed through translateProperties; null is kept as is.
                object value = props[j].GetValue(obj, null);
                newDic[props[j].Name] = value == null ? null : translateProperties(value);
            }

            return newDic;
        }

         /// <summary>
         /// Same walk as translateProperties, except plain objects are flattened by their public
         /// instance fields; properties are not read.
         /// </summary>
         private static object translateFields(object obj)
        {
            
            if (ConverterUtils.IsList(obj))
            {
                IList list = obj as IList;
                List< object> l1 = list.Cast<object>().ToList();
                List<object> l2 = new List<object>();
                for (int i = 0; i < l1.Count; i++)
                {
                    l2.Add(translateFields(l1[i]));
                }
                return l2;
            }
            else if (ConverterUtils.IsDictionary(obj))
            {
                IDictionary d = obj as IDictionary;
                List<string> keys = d.Keys.Cast<string>().ToList();
                Dictionary<string, object> newdic = new Dictionary<string, object>();
                foreach (string key in keys)
                {
                    newdic[key] = translateFields(d[key]);
                }
                return newdic;
            }
            else if (ConverterUtils.IsPrimitiveType(obj))
            {
                return obj;
            }

            Dictionary<string, object> newDic = new Dictionary<string, object>();
            FieldInfo[] props = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            for (int j = 0; j < props.Length; j++)
            {
                // The field value is passed through translateFields; null is kept as is.
                object value = props[j].GetValue(obj);
                newDic[props[j].Name] = value == null ? null : translateFields(value);
            }

            return newDic;
        }
    }
}
