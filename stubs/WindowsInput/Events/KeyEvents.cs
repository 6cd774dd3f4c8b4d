// Stand-in for WindowsInput.Events' key event data (KeyDown, KeyUp) and key chords (ChordClick).
using System.Collections.Generic;
using System.Linq;

namespace WindowsInput.Events
{
    /// <summary>
    /// A key went down.
    /// </summary>
    public class KeyDown
    {
        public KeyDown(KeyCode key)
        {
            Key = key;
        }

        public KeyCode Key { get; }
    }

    /// <summary>
    /// A key went up.
    /// </summary>
    public class KeyUp
    {
        public KeyUp(KeyCode key)
        {
            Key = key;
        }

        public KeyCode Key { get; }
    }

    /// <summary>
    /// Keys pressed together, e.g. Control, Shift and A.
    /// </summary>
    public class ChordClick
    {
        public ChordClick(IEnumerable<KeyCode> keys)
        {
            Keys = keys.ToArray();
        }

        public IReadOnlyList<KeyCode> Keys { get; }

        /// <summary>
        /// The keys joined with "+", e.g. "Control+Shift+A".
        /// </summary>
        public override string ToString()
        {
            return string.Join("+", Keys);
        }
    }
}
