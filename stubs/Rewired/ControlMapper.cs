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

    /// The screen's texts; the screen shows none, so it holds none for the game's translation to set.
    public class LanguageData : ScriptableObject { }
}
