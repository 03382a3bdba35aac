// Stand-in for Rewired (input library): Player, what the game asks for its actions. It reads the
// engine's Input through the element maps of its controllers: the keyboard and the mouse (while
// assigned to it) and one joystick for each that the start has plugged in (Input.GetJoystickNames).
// Where several elements drive an action, the one furthest from rest gives the value, and its
// controller is the action's current input source until another one is used.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        readonly Dictionary<string, ControllerType> lastSource = new Dictionary<string, ControllerType>();

        public ControllerHelper controllers { get; } = new ControllerHelper();

        public float GetAxis(string actionName) { return Read(actionName); }
        public bool GetButton(string actionName) { return Read(actionName) != 0f; }

        public bool GetButtonDown(string actionName)
        {
            foreach (ActionElementMap m in controllers.ReadMaps(actionName))
                if (!m.isAxis && Input.GetKeyDown(m.input))
                {
                    lastSource[actionName] = m.controllerMap.controllerType;
                    return true;
                }
            return false;
        }

        public bool IsCurrentInputSource(string actionName, ControllerType controllerType)
        {
            Read(actionName);
            return lastSource.TryGetValue(actionName, out ControllerType source) && source == controllerType;
        }

        /// Asks every joystick for vibration; each keeps it for the duration (Joystick.GetVibration).
        public void SetVibration(int motorIndex, float motorLevel, float duration, bool stopOtherMotors)
        {
            foreach (Joystick j in controllers.Joysticks) j.SetVibration(motorIndex, motorLevel, duration, stopOtherMotors);
        }

        float Read(string actionName)
        {
            float value = 0f;
            foreach (ActionElementMap m in controllers.ReadMaps(actionName))
            {
                float v = m.Value();
                if (Mathf.Abs(v) <= Mathf.Abs(value)) continue;
                value = v;
                lastSource[actionName] = m.controllerMap.controllerType;
            }
            return value;
        }

        public class ControllerHelper
        {
            readonly Controller keyboard = new Controller(ControllerType.Keyboard, "Keyboard");
            readonly Controller mouse = new Controller(ControllerType.Mouse, "Mouse");
            List<Joystick> joysticks = new List<Joystick>();

            internal ControllerHelper() { maps = new MapHelper(this); }

            public bool hasKeyboard { get; set; } = true;
            public bool hasMouse { get; set; } = true;
            public MapHelper maps { get; }
            public int joystickCount { get { return Joysticks.Count; } }

            /// The plugged joysticks; one that stays plugged keeps its object.
            public IList<Joystick> Joysticks
            {
                get
                {
                    string[] names = Input.GetJoystickNames();
                    if (!names.SequenceEqual(joysticks.Select(j => j.name)))
                        joysticks = names.Select(n => joysticks.FirstOrDefault(j => j.name == n) ?? new Joystick(n)).ToList();
                    return joysticks;
                }
            }

            internal IEnumerable<Controller> All() { return new[] { keyboard, mouse }.Concat(Joysticks); }

            /// The maps of the action on the controllers that the player reads now.
            internal IEnumerable<ActionElementMap> ReadMaps(string actionName)
            {
                return All().Where(c => c != keyboard || hasKeyboard).Where(c => c != mouse || hasMouse)
                    .SelectMany(c => c.map.WithAction(actionName));
            }

            public class MapHelper
            {
                readonly ControllerHelper owner;

                internal MapHelper(ControllerHelper owner) { this.owner = owner; }

                // Every map of the setup is enabled, so skipDisabledMaps changes nothing.

                /// The first axis element that drives the action on a controller of that type; null where none does.
                public ActionElementMap GetFirstAxisMapWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
                {
                    return owner.All().Where(c => c.type == controllerType)
                        .SelectMany(c => c.map.WithAction(actionName)).FirstOrDefault(m => m.isAxis);
                }

                /// Every element that drives the action, on the keyboard, the mouse and the plugged joysticks.
                public IEnumerable<ActionElementMap> ElementMapsWithAction(string actionName, bool skipDisabledMaps)
                {
                    return owner.All().SelectMany(c => c.map.WithAction(actionName));
                }
            }
        }
    }
}
