// Stand-in for the Unity engine's animators and particle systems: they keep the state that the
// scripts set (parameters, playing) and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		[System.NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[System.NonSerialized] internal string state = "";

		public void SetTrigger(string name) => parameters[name] = true;
		public void Play(string stateName) => state = stateName;
		public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
		public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash.ToString();
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = state.GetHashCode() };
	}

	public class ParticleSystem : Component
	{
		[System.NonSerialized] internal bool playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Clear() { }
	}
}
