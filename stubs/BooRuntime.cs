// Stand-in for Boo's runtime services (Boo.Lang.Runtime), written from the calls in src/: only the members they use.
using System;
using System.Collections;
using System.Reflection;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		// Numeric kinds in promotion order: anything else -> int, then long, float, double.
		const int IntKind = 0;
		const int LongKind = 1;
		const int FloatKind = 2;
		const int DoubleKind = 3;

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs) {
			if (IsNumeric(lhs) && IsNumeric(rhs)) {
				return NumericOperator(operatorName, lhs, rhs);
			}
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) {
				return string.Concat(lhs, rhs);
			}
			object[] args = new object[] { lhs, rhs };
			foreach (object side in args) {
				if (side == null) {
					continue;
				}
				MethodInfo[] candidates = side.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
				object[] converted;
				MethodInfo method = FindMethod(candidates, operatorName, args, out converted);
				if (method != null) {
					return method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, converted, null);
				}
			}
			if (operatorName == "op_Equality") {
				return EqualityOperator(lhs, rhs);
			}
			throw new InvalidOperationException(operatorName + " is not defined for " + TypeName(lhs) + " and " + TypeName(rhs));
		}

		public static string op_Addition(string lhs, object rhs) {
			return lhs + rhs;
		}

		public static bool EqualityOperator(object lhs, object rhs) {
			if (IsNumeric(lhs) && IsNumeric(rhs)) {
				return (bool)NumericOperator("op_Equality", lhs, rhs);
			}
			return object.Equals(lhs, rhs);
		}

		public static bool ToBool(object value) {
			if (value == null) {
				return false;
			}
			if (value is bool) {
				return (bool)value;
			}
			if (IsNumeric(value)) {
				return Convert.ToDouble(value) != 0;
			}
			string text = value as string;
			if (text != null) {
				return text.Length > 0;
			}
			// A type with an implicit conversion to bool decides for itself (a destroyed Unity object reads false).
			for (Type type = value.GetType(); type != null; type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)) {
					if (method.Name == "op_Implicit" && method.ReturnType == typeof(bool)) {
						ParameterInfo[] parameters = method.GetParameters();
						if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value)) {
							return (bool)method.Invoke(null, new object[] { value });
						}
					}
				}
			}
			return true;
		}

		public static bool UnboxBoolean(object value) {
			if (value is bool) {
				return (bool)value;
			}
			if (IsNumeric(value)) {
				return Convert.ToDouble(value) != 0;
			}
			return (bool)Coerce(value, typeof(bool));
		}

		public static int UnboxInt32(object value) {
			if (value is bool) {
				return (bool)value ? 1 : 0;
			}
			return (int)Coerce(value, typeof(int));
		}

		public static float UnboxSingle(object value) {
			if (value is bool) {
				return (bool)value ? 1f : 0f;
			}
			return (float)Coerce(value, typeof(float));
		}

		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) {
				return value;
			}
			if (IsNumeric(value) && IsNumericType(toType)) {
				// Floating point to an integer type truncates, as a cast does.
				if (value is float || value is double) {
					if (toType != typeof(float) && toType != typeof(double)) {
						value = Math.Truncate(Convert.ToDouble(value));
					}
				}
				return Convert.ChangeType(value, toType);
			}
			MethodInfo conversion = FindConversion(value.GetType(), value, toType);
			if (conversion == null) {
				conversion = FindConversion(toType, value, toType);
			}
			if (conversion != null) {
				return conversion.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] { value }, null);
			}
			throw new InvalidCastException("Cannot convert " + TypeName(value) + " to " + toType.FullName);
		}

		public static object GetProperty(object target, string name) {
			PropertyInfo property = FindProperty(target.GetType(), name);
			if (property != null) {
				return property.GetValue(target);
			}
			FieldInfo field = FindField(target.GetType(), name);
			if (field != null) {
				return field.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		// On a boxed struct the box itself is changed.
		public static object SetProperty(object target, string name, object value) {
			PropertyInfo property = FindProperty(target.GetType(), name);
			if (property != null) {
				property.SetValue(target, Coerce(value, property.PropertyType));
				return value;
			}
			FieldInfo field = FindField(target.GetType(), name);
			if (field != null) {
				field.SetValue(target, Coerce(value, field.FieldType));
				return value;
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		public static object GetSlice(object target, string name, object[] args) {
			object collection = string.IsNullOrEmpty(name) ? target : GetProperty(target, name);
			Array array = collection as Array;
			if (array != null && args.Length == 1) {
				return array.GetValue(NormalizeArrayIndex(array, UnboxInt32(args[0])));
			}
			IList list = collection as IList;
			if (list != null && args.Length == 1) {
				return list[UnboxInt32(args[0])];
			}
			return Invoke(collection, "get_Item", args);
		}

		public static object Invoke(object target, string name, object[] args) {
			MethodInfo[] candidates = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
			object[] converted;
			MethodInfo method = FindMethod(candidates, name, args, out converted);
			if (method == null) {
				throw new MissingMethodException(target.GetType().FullName, name);
			}
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, converted, null);
		}

		public static int NormalizeArrayIndex(Array array, int index) {
			return index < 0 ? index + array.Length : index;
		}

		public static IEnumerable GetEnumerable(object enumerable) {
			if (enumerable == null) {
				throw new ArgumentNullException("enumerable");
			}
			IEnumerable result = enumerable as IEnumerable;
			if (result == null) {
				throw new ArgumentException(TypeName(enumerable) + " is not enumerable");
			}
			return result;
		}

		static bool IsNumeric(object value) {
			return value != null && IsNumericType(value.GetType());
		}

		static bool IsNumericType(Type type) {
			return type == typeof(int) || type == typeof(float) || type == typeof(double) || type == typeof(long)
				|| type == typeof(short) || type == typeof(byte) || type == typeof(sbyte)
				|| type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong);
		}

		static int Kind(object value) {
			if (value is double) {
				return DoubleKind;
			}
			if (value is float) {
				return FloatKind;
			}
			if (value is long || value is uint || value is ulong) {
				return LongKind;
			}
			return IntKind;
		}

		// Comparisons and float results are computed in double; a float result is rounded back, which
		// gives the same result as float arithmetic.
		static object NumericOperator(string operatorName, object lhs, object rhs) {
			int kind = Math.Max(Kind(lhs), Kind(rhs));
			double a = Convert.ToDouble(lhs);
			double b = Convert.ToDouble(rhs);
			switch (operatorName) {
				case "op_LessThan": return a < b;
				case "op_LessThanOrEqual": return a <= b;
				case "op_GreaterThan": return a > b;
				case "op_GreaterThanOrEqual": return a >= b;
				case "op_Equality": return a == b;
			}
			if (kind == DoubleKind) {
				return FloatingArithmetic(operatorName, a, b);
			}
			if (kind == FloatKind) {
				return (float)FloatingArithmetic(operatorName, a, b);
			}
			long result = IntegerArithmetic(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
			if (kind == LongKind) {
				return result;
			}
			return unchecked((int)result);
		}

		static double FloatingArithmetic(string operatorName, double a, double b) {
			switch (operatorName) {
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			throw new InvalidOperationException("Unknown numeric operator " + operatorName);
		}

		static long IntegerArithmetic(string operatorName, long a, long b) {
			switch (operatorName) {
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			throw new InvalidOperationException("Unknown numeric operator " + operatorName);
		}

		// Picks the method of that name and argument count whose parameters take the args as they are;
		// failing that, the first one the args can be coerced to. Returns null if none fits.
		static MethodInfo FindMethod(MethodInfo[] candidates, string name, object[] args, out object[] converted) {
			foreach (MethodInfo method in candidates) {
				if (method.Name == name && Accepts(method.GetParameters(), args)) {
					converted = args;
					return method;
				}
			}
			foreach (MethodInfo method in candidates) {
				if (method.Name != name) {
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length != args.Length) {
					continue;
				}
				converted = new object[args.Length];
				bool fits = true;
				for (int i = 0; i < args.Length && fits; i++) {
					try {
						converted[i] = Coerce(args[i], parameters[i].ParameterType);
						fits = converted[i] != null || !parameters[i].ParameterType.IsValueType;
					} catch (InvalidCastException) {
						fits = false;
					} catch (OverflowException) {
						fits = false;
					}
				}
				if (fits) {
					return method;
				}
			}
			converted = null;
			return null;
		}

		static bool Accepts(ParameterInfo[] parameters, object[] args) {
			if (parameters.Length != args.Length) {
				return false;
			}
			for (int i = 0; i < args.Length; i++) {
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i])) {
					return false;
				}
			}
			return true;
		}

		// An op_Implicit or op_Explicit declared on owner that takes value and returns toType.
		static MethodInfo FindConversion(Type owner, object value, Type toType) {
			foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)) {
				if (method.Name != "op_Implicit" && method.Name != "op_Explicit") {
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value) && toType.IsAssignableFrom(method.ReturnType)) {
					return method;
				}
			}
			return null;
		}

		// Looks from the most derived type down, so a member hidden with `new` does not make the lookup ambiguous.
		static PropertyInfo FindProperty(Type type, string name) {
			for (; type != null; type = type.BaseType) {
				PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (property != null && property.GetIndexParameters().Length == 0) {
					return property;
				}
			}
			return null;
		}

		static FieldInfo FindField(Type type, string name) {
			for (; type != null; type = type.BaseType) {
				FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (field != null) {
					return field;
				}
			}
			return null;
		}

		static string TypeName(object value) {
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
