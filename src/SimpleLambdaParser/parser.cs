/*
 * Declares the expression-execution entry points and the exception types for parsing and
 * compiling. The E overloads forward an instance, a code string, optional namespaces and arguments
 * to ExpressionParser.Exec; when no namespaces are given, they pass null. Parse and compile
 * exceptions prefix the error position to their message. Each concrete parse exception builds a
 * fixed message from the offending symbol or type name.
 */
using System;
using System.Linq.Expressions;

namespace SimpleLambdaParser
{
    public static class ObjectDynamicExtension
    {
        /// <summary>
        /// 用表达式执行代码
        /// </summary>
        public static T E<T>(this object instance, string code, string[] namespaces, params object[] objects) where T : class
        {
            // The class constraint applies only to this overload; the overload without namespaces
            // accepts any T.
            return ExpressionParser.Exec<T>(instance, code, namespaces, objects);
        }
        /// <summary>
        /// 用表达式执行代码
        /// </summary>
        public static T E<T>(this object instance, string code, params object[] objects)
        {
            return ExpressionParser.Exec<T>(instance, code, null, objects);
        }
        /// <summary>
        /// 用表达式执行代码
        /// </summary>
        public static object E(this object instance, string code, string[] namespaces, params object[] objects)
        {
            return ExpressionParser.Exec(instance, code, namespaces, objects);
        }
        /// <summary>
        /// 用表达式执行代码
        /// </summary>
        public static object E(this object instance, string code, params object[] objects)
        {
            return ExpressionParser.Exec(instance, code, null, objects);
        }
    }

    /// <summary>
    ///  解析异常基类
    /// </summary>
    [Serializable]
    public abstract class ParseException : Exception
    {
        /// <summary>
        /// Delegates with a null inner exception.
        /// </summary>
        public ParseException(string message, int errorIndex)
            : this(message, errorIndex, null) { }

        public ParseException(string message, int errorIndex, Exception inner)
            : base(string.Format("位置{0}附近：{1}", errorIndex, message), inner) { }

        /// <summary>
        /// Compares with ordinal, case-sensitive string equality. When the strings differ, it
        /// throws with the expected symbol first and the actual one second.
        /// </summary>
        public static void Assert(string strInput, string strNeed, int index)
        {
            if (strInput != strNeed)
            {
                throw new ParseWrongSymbolException(strNeed, strInput, index);
            }
        }
    }


    /// <summary>
    ///  编译异常基类
    /// </summary>
    [Serializable]
    public abstract class CompileException : Exception
    {
        public CompileException(string message, int errorIndex)
            : this(message, errorIndex, null) { }

        /// <summary>
        /// Uses the same position-prefixed format as ParseException, but the two are separate
        /// hierarchies, so a catch for one does not catch the other.
        /// </summary>
        public CompileException(string message, int errorIndex, Exception inner)
            : base(string.Format("位置{0}附近：{1}", errorIndex, message), inner) { }
    }

    [Serializable]
    public class ParseNoEndException : ParseException
    {
        public ParseNoEndException(string symbol, int errorIndex)
            : base(string.Format("未结束的符号：“{0}”", symbol), errorIndex) { }
    }

    [Serializable]
    public class ParseUnknownException : ParseException
    {
        public ParseUnknownException(string symbol, int errorIndex)
            : base(string.Format("未知的符号：“{0}”", symbol), errorIndex) { }
    }

    [Serializable]
    public class ParseUnmatchException : ParseException
    {
        /// <summary>
        /// Includes both the opening and the closing symbol, so the message shows both sides of a
        /// mismatched pair.
        /// </summary>
        public ParseUnmatchException(string startSymbol, string endSymbol, int errorIndex)
            : base(string.Format("未匹配的符号。开始符“{0}”VS结束符“{1}”", startSymbol, endSymbol), errorIndex) { }
    }

    [Serializable]
    public class ParseWrongSymbolException : ParseException
    {
        /// <summary>
        /// Argument order is expected symbol, then found symbol, which matches how Assert calls it.
        /// </summary>
        public ParseWrongSymbolException(string rightSymbol, string wrongSymbol, int errorIndex)
            : base(string.Format("不正确的符号。应该是“{0}”；这里是“{1}”", rightSymbol, wrongSymbol), errorIndex) { }
    }

    [Serializable]
    public class ParseUnfindTypeException : ParseException
    {
        public ParseUnfindTypeException(string typeName, int errorIndex)
            : base(string.Format("未找到类型：“{0}”", typeName), errorIndex) { }
    }
}
