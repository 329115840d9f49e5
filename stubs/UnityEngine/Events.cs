// Stand-in for UnityEngine.Events. A listener whose target is an engine object is re-pointed at the
// copy when its object is instantiated, as the engine does with the listeners a scene sets.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> calls = new List<Delegate>();

		internal UnityEventBase CopyFor(Func<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var call in calls)
				copy.calls.Add(call.Target is Object target && call.Method != null && !call.Method.IsStatic
					? Delegate.CreateDelegate(call.GetType(), map(target), call.Method)
					: call);
			return copy;
		}

		public void RemoveAllListeners() => calls.Clear();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
		}
	}
}
