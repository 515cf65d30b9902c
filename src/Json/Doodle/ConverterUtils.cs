using System;
using System.Collections;

namespace Json.Doodle
{
    /// <summary>
    /// Type tests shared by the structure mappers.
    /// </summary>
    public static class ConverterUtils
    {
        public static bool IsList(object obj)
        {
            return obj is IList;
        }

        public static bool IsList(Type type)
        {
            return typeof(IList).IsAssignableFrom(type);
        }

        public static bool IsDictionary(object obj)
        {
            return obj is IDictionary;
        }

        public static bool IsDictionary(Type type)
        {
            return typeof(IDictionary).IsAssignableFrom(type);
        }

        /// <summary>
        /// Null, strings, numbers, bool and DateTime are primitive, so the mappers pass them through.
        /// </summary>
        public static bool IsPrimitiveType(object obj)
        {
            return obj == null || obj is string || obj is DateTime || obj.GetType().IsPrimitive;
        }

        public static bool IsOfType<T>(object obj)
        {
            return obj is T;
        }

        /// <summary>
        /// Copies the items of a list into a new list of listType, e.g. List&lt;object&gt; into List&lt;Foo&gt;.
        /// </summary>
        public static object ConvertList(object list, Type listType)
        {
            IList dest = (IList)Activator.CreateInstance(listType);
            foreach (object item in (IList)list)
            {
                dest.Add(item);
            }
            return dest;
        }
    }
}
