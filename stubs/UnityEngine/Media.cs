// Stand-ins for Unity's sprites, renderers, particles, audio, animation and gizmos. They draw and
// play nothing: they keep what was set, played or emitted so the host can show it. The Animator
// keeps its parameters and, when the host gives it a plain controller, moves between states once a
// frame.
// Written for this project; not Unity's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Animations;

namespace UnityEngine
{
    /// <summary>Blank art: a named sprite with a size and nothing in it.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name, float width = 1f, float height = 1f)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }

        public Bounds bounds { get; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length = 0.5f)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
        [field: SerializeField] public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private Color _startColor = Color.white;

        /// <summary>What was emitted and how often Play ran, for the host to show.</summary>
        public int Emitted { get; private set; }
        public int Plays { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play() => Plays++;
        public void Emit(int count) => Emitted += count;

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }

            public MinMaxGradient startColor
            {
                get => new MinMaxGradient(_system._startColor);
                set => _system._startColor = value.color;
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Names of the clips played, in order, for the host to show.</summary>
        public readonly List<string> Played = new List<string>();

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Played.Add(clip ? clip.name : "");
        public void Stop() { }
    }

    public class Animation : Behaviour
    {
        public bool Play() => true;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public string Name { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>
    /// A plain controller the host gives an Animator: states in order, each with conditions on
    /// parameters (all must hold) and the project's StateMachineBehaviours. The first state is the
    /// entry state; a state with no conditions is only reached as the entry or as another state's
    /// Next; a state with From names is only reached from a state of one of those names. Once a
    /// frame, after the scripts' Update, the animator moves to the first state whose conditions
    /// hold, or else from a state with a Next that has played its Length to the first state so named.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            public string Name;
            public float Length;
            public string Next;
            public AnimationClip Clip;
            public readonly List<(string parameter, object value)> Conditions = new List<(string, object)>();
            public readonly List<string> From = new List<string>();
            public readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
        }

        public readonly List<State> States = new List<State>();
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, (AnimatorControllerParameterType type, object value)> _parameters = new Dictionary<string, (AnimatorControllerParameterType, object)>();
        private RuntimeAnimatorController.State _state;
        private float _stateTime;

        [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>Triggers set so far, in order, for the host to show.</summary>
        public readonly List<string> Triggered = new List<string>();

        public string CurrentState => _state?.Name;

        public AnimatorControllerParameter[] parameters =>
            _parameters.Select(p => new AnimatorControllerParameter { name = p.Key, type = p.Value.type }).ToArray();

        public void SetBool(string name, bool value) => SetParameter(name, AnimatorControllerParameterType.Bool, value);
        public void SetInteger(string name, int value) => SetParameter(name, AnimatorControllerParameterType.Int, value);
        public void SetFloat(string name, float value) => SetParameter(name, AnimatorControllerParameterType.Float, value);

        public void SetTrigger(string name)
        {
            if (name != null) Triggered.Add(name);
            SetParameter(name, AnimatorControllerParameterType.Trigger, true);
        }

        public void ResetTrigger(string name)
        {
            if (name != null && _parameters.ContainsKey(name)) _parameters[name] = (AnimatorControllerParameterType.Trigger, false);
        }

        public bool GetBool(string name) => Get(name) is bool b && b;
        public int GetInteger(string name) => Get(name) is int i ? i : 0;
        public float GetFloat(string name) => Get(name) is float f ? f : 0f;
        private object Get(string name) => name != null && _parameters.TryGetValue(name, out var p) ? p.value : null;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { length = _state?.Length ?? 0f, Name = _state?.Name };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            _state?.Clip ? new[] { new AnimatorClipInfo { clip = _state.Clip } } : new AnimatorClipInfo[0];

        private void SetParameter(string name, AnimatorControllerParameterType type, object value)
        {
            // An unknown or null name is ignored, as Unity only warns.
            if (name == null) return;
            _parameters[name] = (type, value);
        }

        private void OnEnable()
        {
            if (_state == null && runtimeAnimatorController && runtimeAnimatorController.States.Count > 0) Enter(runtimeAnimatorController.States[0]);
        }

        private void LateUpdate()
        {
            if (!runtimeAnimatorController || _state == null) return;
            _stateTime += Time.deltaTime;
            var next = runtimeAnimatorController.States.FirstOrDefault(s => s != _state && s.Conditions.Count > 0 && (s.From.Count == 0 || s.From.Contains(_state.Name)) && s.Conditions.All(Holds));
            if (next == null && _state.Next != null && _stateTime >= _state.Length) next = runtimeAnimatorController.States.First(s => s.Name == _state.Next);
            if (next == null) return;
            foreach (var (parameter, _) in next.Conditions)
            {
                if (_parameters.TryGetValue(parameter, out var p) && p.type == AnimatorControllerParameterType.Trigger) ResetTrigger(parameter);
            }
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in _state.Behaviours.ToList())
            {
                b.OnStateExit(this, info, 0);
                b.OnStateExit(this, info, 0, default);
            }
            Enter(next);
        }

        private bool Holds((string parameter, object value) condition) =>
            _parameters.TryGetValue(condition.parameter, out var p) && Equals(p.value, condition.value);

        private void Enter(RuntimeAnimatorController.State state)
        {
            _state = state;
            _stateTime = 0;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in state.Behaviours.ToList())
            {
                b.OnStateMachineEnter(this, 0);
                b.OnStateEnter(this, info, 0);
                b.OnStateEnter(this, info, 0, default);
            }
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }
}

namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable { }
}
