// Stand-in for the Boo language runtime (Boo.Lang.Runtime.RuntimeServices) that UnityScript code
// compiled to C# calls: conversions, indexing, string joins and operators on boxed values, by
// reflection over public instance and static members.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value))
            {
                return value;
            }
            if (toType == typeof(string))
            {
                return value.ToString();
            }
            return toType.IsEnum ? Enum.ToObject(toType, value) : Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The name argument is ignored and target must be an IList indexed by args[0], unlike
        /// Boo's runtime, which looks up the named indexer member.
        /// </summary>
        public static object GetSlice(object target, string name, object[] args)
        {
            int index = Convert.ToInt32(args[0], CultureInfo.InvariantCulture);
            return ((IList)target)[index];
        }

        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        public static string op_Addition(string lhs, object rhs) => lhs + rhs;

        public static string op_Addition(object lhs, string rhs) => lhs + rhs;

        private static MemberInfo Member(object target, string name) => Array.Find(target.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static),
            m => m is FieldInfo || m is PropertyInfo) ?? throw new MissingMemberException(target.GetType().Name, name);

        internal static object GetProperty(object target, string name)
        {
            MemberInfo member = Member(target, name);
            return member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }

        public static void SetProperty(object target, string name, object value)
        {
            MemberInfo member = Member(target, name);
            if (member is FieldInfo field)
            {
                field.SetValue(target, Coerce(value, field.FieldType));
            }
            else
            {
                ((PropertyInfo)member).SetValue(target, Coerce(value, ((PropertyInfo)member).PropertyType));
            }
        }

        private static bool IsWhole(object value) => value is int || value is long || value is short || value is byte;

        /// <summary>op_Addition, op_LessThan and op_GreaterThan on boxed numbers.</summary>
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            double a = Convert.ToDouble(lhs, CultureInfo.InvariantCulture);
            double b = Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            switch (operatorName)
            {
                case "op_Addition":
                    if (IsWhole(lhs) && IsWhole(rhs))
                    {
                        return (int)(a + b);
                    }
                    return lhs is double || rhs is double ? a + b : (object)(float)(a + b);
                case "op_LessThan":
                    return a < b;
                case "op_GreaterThan":
                    return a > b;
            }
            // Any operator other than these three throws here, where Boo's runtime resolves
            // operators on the operand types.
            throw new ArgumentException(operatorName);
        }

        public static bool ToBool(object value) => value is bool b ? b : value != null;

        private static bool IsNumber(object value) => IsWhole(value) || value is float || value is double;

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            }
            return Equals(lhs, rhs);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }
}
