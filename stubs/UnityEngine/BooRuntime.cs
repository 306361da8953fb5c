// Stand-in for the Boo and UnityScript runtime libraries that Unity shipped (Boo.Lang.Runtime,
// UnityScript.Lang): the helpers that code converted from Boo/UnityScript calls, with their semantics.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>A new array of the element type holding lhs's elements, then rhs's.</summary>
        public static Array AddArrays(Type resultingElementType, Array lhs, Array rhs)
        {
            var result = Array.CreateInstance(resultingElementType, lhs.Length + rhs.Length);
            Array.Copy(lhs, 0, result, 0, lhs.Length);
            Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
            return result;
        }

        public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
        public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }
        public static string op_Addition(object lhs, string rhs) { return string.Concat(lhs, rhs); }

        /// <summary>Arrays are equal when they have the same length and equal elements.</summary>
        public static bool op_Equality(Array lhs, Array rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs == null || rhs == null || lhs.Length != rhs.Length) return false;
            for (int i = 0; i < lhs.Length; i++) if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
            return true;
        }

        /// <summary>The == of the operands' types: Unity objects by their own rule, numbers by value, else Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object))
                return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
            if (lhs == null || rhs == null) return lhs == null && rhs == null;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            if (lhs is Array a && rhs is Array b) return op_Equality(a, b);
            return lhs.Equals(rhs);
        }

        static bool IsNumber(object o) { return o is int || o is long || o is float || o is double || o is short || o is byte || o is uint || o is decimal; }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (toType == typeof(string)) return value.ToString();
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }

        public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }

        /// <summary>Boo's truth: null, false, zero and the empty string are false; a destroyed Unity object too.</summary>
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is UnityEngine.Object o) return o;
            if (value is string s) return s.Length > 0;
            if (IsNumber(value)) return Convert.ToDouble(value) != 0.0;
            return true;
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        /// <summary>An enumerator that UnityScript's Update can write back through when it walks a list.</summary>
        sealed class ListEnumerator : IEnumerator
        {
            readonly IList list;
            int index = -1;
            public ListEnumerator(IList list) { this.list = list; }
            public object Current { get { return list[index]; } }
            public bool MoveNext() { return ++index < list.Count; }
            public void Reset() { index = -1; }
            public void Set(object value) { list[index] = value; }
        }

        public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return EmptyEnumerator;
            // A dictionary that is also a list (LitJson's JsonData) is walked by its own enumerator: its entries.
            if (!(obj is IDictionary) && obj is IList list && !list.IsReadOnly) return new ListEnumerator(list);
            if (obj is IEnumerable enumerable) return enumerable.GetEnumerator();
            if (obj is IEnumerator enumerator) return enumerator;
            throw new ArgumentException("Cannot iterate over " + obj.GetType());
        }

        /// <summary>Writes the loop variable back into the list being walked; other collections are left as they are.</summary>
        public static void Update(IEnumerator e, object newValue)
        {
            if (e is ListEnumerator list && !Equals(list.Current, newValue)) list.Set(newValue);
        }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
        public static int parseInt(float value) { return (int)value; }
        public static int parseInt(double value) { return (int)value; }
        public static int parseInt(int value) { return value; }
    }
}
