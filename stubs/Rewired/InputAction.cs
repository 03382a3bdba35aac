// Stand-in for Rewired (input library): InputAction, one action of the setup (a button, or an axis
// with names for its positive and negative sides). The names are in private fields, as the game's
// translation of them (ControllerInput.UpdateLocalization) expects.
namespace Rewired
{
    public class InputAction
    {
        readonly string _name;
        string _descriptiveName;
        string _positiveDescriptiveName;
        string _negativeDescriptiveName;

        internal InputAction(string name, string descriptiveName, string positiveDescriptiveName, string negativeDescriptiveName)
        {
            _name = name;
            _descriptiveName = descriptiveName;
            _positiveDescriptiveName = positiveDescriptiveName;
            _negativeDescriptiveName = negativeDescriptiveName;
        }

        public string name { get { return _name; } }
        public string positiveDescriptiveName { get { return _positiveDescriptiveName; } }
        public string negativeDescriptiveName { get { return _negativeDescriptiveName; } }
    }
}
