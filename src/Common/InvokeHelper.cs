/*
 * Reads and writes properties and calls methods by name at run time through Type.InvokeMember, so
 * objects with no compile-time type can be driven.
 */
using System.Reflection;

namespace iCheck.Common
{
    /// <summary>
    /// Late-bound property and method calls on an object, such as the spreadsheet application.
    /// </summary>
    public static class InvokeHelper
    {
        public static object GetPropertyValue(object target, string name)
        {
            // A null args array reads an ordinary property that takes no index.
            return GetPropertyValue(target, name, null);
        }

        public static object GetPropertyValue(object target, string name, object[] args)
        {
            // args carries the index arguments of an indexed property. A null target throws
            // NullReferenceException at GetType before any call is made.
            return target.GetType().InvokeMember(name, BindingFlags.GetProperty, null, target, args);
        }

        public static void SetPropertyValue(object target, string name, object value)
        {
            // InvokeMember takes setter arguments as an array, so the single value is wrapped in
            // one.
            target.GetType().InvokeMember(name, BindingFlags.SetProperty, null, target, new object[] { value });
        }

        public static object InvokeMethod(object target, string name, object[] args)
        {
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, target, args);
        }
    }
}
