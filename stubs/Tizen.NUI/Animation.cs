// Stands in for the TV platform: the UI toolkit's animation. It finishes at once: on Play the animated properties
// take their end values and Finished is raised on the stand-in host's main loop; Stop raises it for one still playing
// or paused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tizen.NUI.BaseComponents;
using Tizen.StandIn;

namespace Tizen.NUI
{
    public class AlphaFunction : Disposable
    {
        public enum BuiltinFunctions
        {
            Default,
            Linear,
            Reverse,
            EaseIn = 5,
            EaseOut,
            EaseInOut,
            EaseInOutSine = 10,
            Bounce,
            Sin,
            EaseOutBack,
            Count,
        }

        public enum Modes
        {
            BuiltinFunction,
            Bezier = 2,
        }

        Vector4 bezier;
        BuiltinFunctions builtin = BuiltinFunctions.Default;

        public AlphaFunction(BuiltinFunctions function)
        {
            builtin = function;
            Mode = Modes.BuiltinFunction;
        }

        public AlphaFunction(Vector2 controlPoint0, Vector2 controlPoint1)
        {
            bezier = new Vector4(controlPoint0.X, controlPoint0.Y, controlPoint1.X, controlPoint1.Y);
            Mode = Modes.Bezier;
        }

        public Modes Mode { get; }

        public Modes GetMode() => Mode;
    }

    public class Animation : BaseHandle
    {
        public enum EndActions
        {
            Cancel,
            Discard,
            StopFinal,
        }

        public enum States
        {
            Stopped,
            Playing,
            Paused,
        }

        class Step
        {
            public object Target;
            public string Property;
            public object Value;
        }

        readonly List<Step> steps = new List<Step>();
        int durationMs;
        int generation;

        public event EventHandler Finished;
        public event EventHandler ProgressReached;

        public Animation(int durationMilliSeconds = 0)
        {
            durationMs = Math.Max(0, durationMilliSeconds);
        }

        public int Duration
        {
            get => durationMs;
            set => durationMs = Math.Max(0, value);
        }

        public AlphaFunction DefaultAlphaFunction { get; set; } = new AlphaFunction(AlphaFunction.BuiltinFunctions.Default);

        public States State { get; private set; } = States.Stopped;

        public int LoopCount { get; set; } = 1;

        public bool Looping
        {
            get => LoopCount != 1;
            set => LoopCount = value ? 0 : 1;
        }

        public EndActions EndAction { get; set; } = EndActions.StopFinal;

        public float ProgressNotification { get; set; }

        // Targets: plain end values.

        public void AnimateTo(View target, string property, object destinationValue) => Add(target, property, destinationValue);
        public void AnimateTo(View target, string property, object destinationValue, AlphaFunction alphaFunction) => Add(target, property, destinationValue);
        public void AnimateTo(View target, string property, object destinationValue, int startTime, int endTime) => Add(target, property, destinationValue);
        public void AnimateTo(View target, string property, object destinationValue, int startTime, int endTime, AlphaFunction alphaFunction) => Add(target, property, destinationValue);

        public void Show(View view, int delayMilliseconds) => Add(view, "Visibility", true);

        public void Hide(View view, int delayMilliseconds) => Add(view, "Visibility", false);

        void Add(object target, string property, object value)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            steps.Add(new Step { Target = target, Property = property, Value = value });
        }

        public void Play()
        {
            if (disposed)
                return;
            int gen = ++generation;
            State = States.Playing;
            foreach (var step in steps.ToArray())
                Apply(step);
            if (LoopCount == 0)
                return;
            MainLoop.Post(() =>
            {
                if (gen != generation || disposed)
                    return;
                State = States.Stopped;
                Finished?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Pause()
        {
            if (State == States.Playing)
            {
                generation++;
                State = States.Paused;
            }
        }

        /// <summary>A playing or paused animation stops and raises Finished once, on the main loop, as the toolkit does.</summary>
        public void Stop()
        {
            bool wasRunning = State != States.Stopped;
            generation++;
            State = States.Stopped;
            if (wasRunning)
                MainLoop.Post(() =>
                {
                    if (!disposed)
                        Finished?.Invoke(this, EventArgs.Empty);
                });
        }

        public void Stop(EndActions action) => Stop();

        /// <summary>The animation back at its start, stopped; its steps stay.</summary>
        public void Reset() => Stop();

        /// <summary>Stops without Finished and drops the steps.</summary>
        public void Clear()
        {
            generation++;
            State = States.Stopped;
            steps.Clear();
        }

        protected override void Dispose(DisposeTypes type)
        {
            generation++;
            steps.Clear();
            base.Dispose(type);
        }

        /// <summary>Sets the target's property to the end value.</summary>
        static void Apply(Step step)
        {
            if (step.Target is BaseHandle handle && handle.IsDisposed)
                return;
            object value = step.Value is PropertyValue pv ? pv.Value : step.Value;
            string name = step.Property ?? "";
            var type = step.Target.GetType();
            if (name.Equals("Visibility", StringComparison.OrdinalIgnoreCase) || name.Equals("Visible", StringComparison.OrdinalIgnoreCase))
            {
                if (value is bool show && step.Target is View v)
                {
                    if (show)
                        v.Show();
                    else
                        v.Hide();
                }
                return;
            }
            var prop = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && p.CanWrite && p.GetIndexParameters().Length == 0)
                .OrderBy(p => p.DeclaringType == type ? 0 : 1).FirstOrDefault();
            if (prop == null)
            {
                if (step.Target is Animatable animatable)
                    animatable.SetProperty(name, new PropertyValue(value));
                return;
            }
            prop.SetValue(step.Target, ConvertTo(value, prop.PropertyType));
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
                return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
            foreach (var owner in new[] { type, value.GetType() })
                foreach (var m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                        return m.Invoke(null, new[] { value });
            var ctor = type.GetConstructor(new[] { value.GetType() });
            if (ctor != null)
                return ctor.Invoke(new[] { value });
            if (value is Vector3 v3 && type == typeof(Rotation))
                return new Rotation(new Radian(v3.Z), new Vector3(0, 0, 1));
            throw new ArgumentException("cannot animate a " + type.Name + " to a " + value.GetType().Name);
        }
    }
}
