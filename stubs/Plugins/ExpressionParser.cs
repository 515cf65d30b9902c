// Stand-in for SimpleLambdaParser's ExpressionParser: evaluation is handed on to DynamicExpresso.
using System;
using System.Linq;
using DynamicExpresso;

namespace SimpleLambdaParser
{
    public static class ExpressionParser
    {
        /// <summary>
        /// Evaluates code with the instance as "this" (its members reachable without prefix), the
        /// objects as parameters p0, p1, ... and the public types of the namespaces referenced by
        /// name. Code that does not parse throws DynamicExpresso's ParseException.
        /// </summary>
        public static T Exec<T>(object instance, string code, string[] namespaces, params object[] objects)
        {
            Interpreter interpreter = new Interpreter().SetVariable("this", instance);
            if (namespaces != null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (var type in assembly.GetTypes().Where(t => t.IsPublic && namespaces.Contains(t.Namespace)))
                        interpreter.Reference(type);
                }
            }
            Parameter[] parameters = objects.Select((o, i) => new Parameter("p" + i, o)).ToArray();
            return interpreter.Eval<T>(code, parameters);
        }

        public static object Exec(object instance, string code, string[] namespaces, params object[] objects)
        {
            return Exec<object>(instance, code, namespaces, objects);
        }
    }
}
