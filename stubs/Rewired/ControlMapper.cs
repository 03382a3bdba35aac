// Stand-in for Rewired (input library): Rewired.UI.ControlMapper, the library's screen where a
// player remaps the controls, and LanguageData, the texts of that screen. The screen shows nothing:
// opened, it closes again on the next frame, so the game's own close path runs; the maps stay the
// default ones.
using System;
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
        /// The library's own texts, until the game sets a translated copy.
        public LanguageData language = ScriptableObject.CreateInstance<LanguageData>();
        public bool showKeyboard = true;
        public bool showMouse = true;

        bool open;

        public event Action onScreenClosed;

        public void Open() { open = true; }

        void Update()
        {
            if (!open) return;
            open = false;
            onScreenClosed?.Invoke();
        }
    }

    /// The screen's texts, in private fields as the game's translation of them expects.
    public class LanguageData : ScriptableObject
    {
#pragma warning disable CS0414
        string _title = "Controls";
        string _restoreDefaults = "Restore Defaults";
        string _done = "Done";
        string _cancel = "Cancel";
#pragma warning restore CS0414
    }
}
