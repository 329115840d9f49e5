/*
 * Generic factory that creates T through its public parameterless constructor by reflection; the
 * managers store Create as a per-platform delegate.
 */
using UnityEngine;

namespace MobileGameFramework
{
	public class HandlerCreator<T>
	{
		public static T Create()
		{
			return (T)System.Activator.CreateInstance(typeof(T));
		}
	}
}
