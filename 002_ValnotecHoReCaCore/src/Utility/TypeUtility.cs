/*
 * Reflection helpers that resolve a type from its name with Type.GetType, then create an instance,
 * read a public static field, or invoke a public static method. A name outside the calling
 * assembly and mscorlib must be assembly-qualified.
 */
using System;
using System.Reflection;

namespace Valnotec.HoReCa.Core.Utility
{
    public static class TypeUtility
    {
        public static object CreateInstance(string typeFullName)
        {
            // Lookup throws when the name does not resolve and ignores letter case. The type needs
            // a public parameterless constructor.
            var type = Type.GetType(typeFullName, true, true);
            var instance = Activator.CreateInstance(type);
            return instance;
        }

        public static object GetStaticFieldValue(string typeFullName, string fieldName)
        {
            var type = Type.GetType(typeFullName);
            var field = type.GetField(fieldName);
            var value = field.GetValue(null);
            return value;
        }

        public static object InvokeStaticMethod(string typeFullName, string methodName, object[] parameters = null)
        {
            var type = Type.GetType(typeFullName);
            var method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);
            // Exceptions thrown inside the method arrive wrapped in TargetInvocationException.
            // Null parameters suit a parameterless method.
            var retVal = method.Invoke(null, parameters);
            return retVal;
        }
    }
}
