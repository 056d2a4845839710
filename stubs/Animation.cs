// Stand-in for Unity's legacy Animation (UnityEngine), written from the calls in src/: states come
// from the clips (name, length) that the host gives; a clip may key a child's local position, which
// is how a swing or a stomp reaches what it hits.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public struct Keyframe {
		public float time;
		public float value;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	// Linear between its keys, held before the first and after the last.
	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		public float Evaluate(float time) {
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationClip : Object {
		public float length;
		internal List<string> paths = new List<string>();
		internal List<string> properties = new List<string>();
		internal List<AnimationCurve> curves = new List<AnimationCurve>();

		public AnimationClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		// Keys "localPosition.x", ".y" or ".z" of the child at relativePath.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) {
			paths.Add(relativePath);
			properties.Add(propertyName);
			curves.Add(curve);
		}

		internal void Sample(Transform root, float time) {
			for (int i = 0; i < curves.Count; i++) {
				Transform t = root.Find(paths[i]);
				if (t == null)
					continue;
				Vector3 p = t.localPosition;
				float v = curves[i].Evaluate(time);
				if (properties[i].EndsWith(".x"))
					p.x = v;
				else if (properties[i].EndsWith(".y"))
					p.y = v;
				else
					p.z = v;
				t.localPosition = p;
			}
		}
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
		internal List<Transform> mixingTransforms = new List<Transform>();

		public float length {
			get { return clip.length; }
		}

		public void AddMixingTransform(Transform mix) {
			mixingTransforms.Add(mix);
		}
	}

	public class Animation : Behaviour {
		public AnimationClip[] clips = new AnimationClip[0];
		WrapMode mode;
		Dictionary<string, AnimationState> built;

		Dictionary<string, AnimationState> states {
			get {
				if (built == null) {
					built = new Dictionary<string, AnimationState>();
					foreach (AnimationClip clip in clips)
						AddClip(clip, clip.name);
				}
				return built;
			}
		}

		// Sets the wrap mode of every state, and of those added later.
		public WrapMode wrapMode {
			get { return mode; }
			set {
				mode = value;
				foreach (AnimationState state in states.Values)
					state.wrapMode = value;
			}
		}

		public AnimationState this[string name] {
			get {
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState state = new AnimationState();
			state.name = newName;
			state.clip = clip;
			state.wrapMode = mode;
			states[newName] = state;
		}

		// Starts the state, going on from where it is if it plays; the others on its layer stop.
		public bool Play(string name) {
			AnimationState state = this[name];
			if (state == null)
				return false;
			foreach (AnimationState other in states.Values)
				if (other != state && other.layer == state.layer && other.enabled)
					Stop(other);
			state.enabled = true;
			state.weight = 1;
			return true;
		}

		public void CrossFade(string name) {
			Play(name);
		}

		// Blending to weight 0 stops the state.
		public void Blend(string name, float targetWeight, float fadeLength) {
			AnimationState state = this[name];
			if (state == null)
				return;
			if (targetWeight <= 0)
				Stop(state);
			else {
				state.enabled = true;
				state.weight = targetWeight;
			}
		}

		public void Stop() {
			foreach (AnimationState state in states.Values)
				Stop(state);
		}

		public void Stop(string name) {
			AnimationState state = this[name];
			if (state != null)
				Stop(state);
		}

		// A stopped state goes back to its start, and so does what its clip moves.
		void Stop(AnimationState state) {
			if (state.enabled)
				state.clip.Sample(transform, 0);
			state.enabled = false;
			state.time = 0;
			state.weight = 0;
		}

		public bool IsPlaying(string name) {
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		// Once stops at the clip's end, Loop wraps.
		internal void Advance(float dt) {
			foreach (AnimationState state in new List<AnimationState>(states.Values)) {
				if (!state.enabled)
					continue;
				state.time += dt * state.speed;
				if (state.wrapMode == WrapMode.Loop)
					state.time = state.length > 0 ? Mathf.Repeat(state.time, state.length) : 0;
				else if (state.time >= state.length) {
					Stop(state);
					continue;
				}
				state.clip.Sample(transform, state.time);
			}
		}
	}
}
