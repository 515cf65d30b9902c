/*
 * Finds concrete types assignable to a base type in every assembly loaded in the current
 * AppDomain. It tolerates assemblies whose types load only partly. ActiveStorer uses it to
 * discover the model types whose repositories it reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace ActiveStore
{
    public static class TypeUtils
    {

        public static List<Type> FindDerivedTypes<T>()
        {
            return FindDerivedTypes(typeof(T));
        }
       
        public static List<Type> FindDerivedTypes(Type baseType)
        {
            List<Type> types = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var t in assembly.GetLoadableTypes())
                {
                    try
                    {
                        // The base type itself is included when it is concrete. An exception
                        // raised while checking one type is ignored, and that type is skipped.
                        if (baseType.IsAssignableFrom(t)
                            && !t.IsAbstract
                            && !t.IsInterface)
                        {
                            types.Add(t);
                        }
                    }
                    catch
                    {
                    }
                }

            }
            return types;
        }
    

        public static IEnumerable<Type> GetLoadableTypes(this Assembly assembly)
        {
            if (assembly == null)
            {
                return Enumerable.Empty<Type>();
            }

            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the exception's Types array holds null in their
                // place; the types that did load are still returned.
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
