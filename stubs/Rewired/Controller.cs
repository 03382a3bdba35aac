// Stand-in for Rewired (input library): the controllers (keyboard, mouse, joysticks), their maps
// and the element maps that tie one element (a key, a button or an axis of the engine's Input) to
// one action.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rewired.Data.Mapping;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2 }

    public class Controller
    {
        internal Controller(ControllerType type, string name)
        {
            this.type = type;
            this.name = name;
            map = DefaultMaps.For(this);
        }

        public ControllerType type { get; }
        internal string name { get; }
        internal ControllerMap map { get; }

        /// The setup knows no controller templates, so a controller has none.
        public int templateCount { get { return Templates.Count; } }
        public IList<IControllerTemplate> Templates { get; } = new IControllerTemplate[0];
    }

    public class Joystick : Controller
    {
        readonly float[] levels = new float[2];
        readonly float[] until = new float[2];

        internal Joystick(string name) : base(ControllerType.Joystick, name) { }

        /// The hardware type that the setup knows the joystick's name by; Guid.Empty for another name.
        public Guid hardwareTypeGuid { get { return DefaultMaps.HardwareType(name); } }
        public bool supportsVibration { get { return true; } }
        public int vibrationMotorCount { get { return levels.Length; } }

        internal void SetVibration(int motorIndex, float motorLevel, float duration, bool stopOtherMotors)
        {
            if (stopOtherMotors) Array.Clear(levels);
            levels[motorIndex] = motorLevel;
            until[motorIndex] = Time.unscaledTime + duration;
        }

        /// The level a motor vibrates at now, 0 once its duration has run out.
        public float GetVibration(int motorIndex) { return Time.unscaledTime < until[motorIndex] ? levels[motorIndex] : 0f; }
    }

    public class ControllerMap
    {
        readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();
        readonly List<string> elements = new List<string>();

        internal ControllerMap(Controller controller) { this.controller = controller; }

        public Controller controller { get; }
        public ControllerType controllerType { get { return controller.type; } }

        /// The elements in the order of their ids, before the element maps name them.
        internal void Elements(params string[] inputs) { elements.AddRange(inputs); }

        /// A key or button of the engine's Input driving actions; an action named "-X" is driven to
        /// the negative side of axis X.
        internal void Button(string input, params string[] actions) { Add(input, false, actions); }

        /// An axis of the engine's Input driving actions.
        internal void Axis(string input, params string[] actions) { Add(input, true, actions); }

        void Add(string input, bool isAxis, string[] actions)
        {
            if (!elements.Contains(input)) elements.Add(input);
            foreach (string a in actions)
                elementMaps.Add(new ActionElementMap(this, a.TrimStart('-'), input, elements.IndexOf(input), isAxis, a.StartsWith("-") ? -1f : 1f));
        }

        internal IEnumerable<ActionElementMap> WithAction(string actionName) { return elementMaps.Where(m => m.actionName == actionName); }
    }

    public class ActionElementMap
    {
        internal ActionElementMap(ControllerMap controllerMap, string actionName, string input, int id, bool isAxis, float sign)
        {
            this.controllerMap = controllerMap;
            this.actionName = actionName;
            this.input = input;
            elementIdentifierId = id;
            this.isAxis = isAxis;
            this.sign = sign;
        }

        public ControllerMap controllerMap { get; }
        public int elementIdentifierId { get; }
        /// The element's name as shown to the player: "Left Shift", "Mouse 0", "Joystick Button 0".
        public string elementIdentifierName { get { return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(input); } }

        internal string actionName { get; }
        internal string input { get; }
        internal bool isAxis { get; }
        internal float sign { get; }

        /// How far the element drives its action now, -1 .. 1.
        internal float Value()
        {
            if (isAxis) return Mathf.Clamp(Input.GetAxis(input) * sign, -1f, 1f);
            return Input.GetKey(input) ? sign : 0f;
        }
    }
}
