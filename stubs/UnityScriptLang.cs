// Stand-in for UnityScript's runtime library (UnityScript.Lang), written from the calls in src/: only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang {
	// UnityScript's dynamic array of untyped items.
	public class Array {
		List<object> items = new List<object>();

		public Array() {
		}

		public Array(params object[] items) {
			this.items.AddRange(items);
		}

		public int length {
			get { return items.Count; }
		}

		public object this[int index] {
			get { return items[index]; }
		}

		public void Add(object item) {
			items.Add(item);
		}

		public void RemoveAt(int index) {
			items.RemoveAt(index);
		}
	}

	public static class UnityRuntimeServices {
		// scriptBaseType is not needed here: any public method of the target can be called.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) {
			return RuntimeServices.Invoke(target, name, args);
		}

		public static IEnumerator GetEnumerator(object collection) {
			return new UpdatableEnumerator(RuntimeServices.GetEnumerable(collection));
		}

		// Writes a changed value-type item back into the list being enumerated.
		// Reference-type items were changed in place, so there is nothing to do for them.
		public static void Update(IEnumerator enumerator, object newValue) {
			UpdatableEnumerator updatable = enumerator as UpdatableEnumerator;
			if (updatable != null && newValue != null && newValue.GetType().IsValueType) {
				updatable.Set(newValue);
			}
		}

		// Changes must be given innermost first: each one writes a value into its owner,
		// and the chain goes on only while that owner is itself a boxed struct.
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes) {
			foreach (ValueTypeChange change in changes) {
				if (!change.Propagate()) {
					break;
				}
			}
		}

		public abstract class ValueTypeChange {
			public object Target;

			protected ValueTypeChange(object target) {
				Target = target;
			}

			// Applies the change; returns true when the target is a value type, so its owner needs updating too.
			public abstract bool Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange {
			public string Member;
			public object Value;

			public MemberValueTypeChange(object target, string member, object value) : base(target) {
				Member = member;
				Value = value;
			}

			public override bool Propagate() {
				RuntimeServices.SetProperty(Target, Member, Value);
				return Target.GetType().IsValueType;
			}
		}

		// Over an IList it walks by index, so the current item can be replaced.
		class UpdatableEnumerator : IEnumerator {
			IList list;
			IEnumerator inner;
			int index = -1;

			public UpdatableEnumerator(IEnumerable collection) {
				list = collection as IList;
				if (list == null) {
					inner = collection.GetEnumerator();
				}
			}

			public object Current {
				get { return list != null ? list[index] : inner.Current; }
			}

			public bool MoveNext() {
				if (list != null) {
					index++;
					return index < list.Count;
				}
				return inner.MoveNext();
			}

			public void Reset() {
				index = -1;
				if (inner != null) {
					inner.Reset();
				}
			}

			public void Set(object value) {
				if (list != null && index >= 0 && index < list.Count) {
					list[index] = value;
				}
			}
		}
	}
}
