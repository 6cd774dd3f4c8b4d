// Stand-in for WindowsInput.Events.Sources.KeyChordEventSource: a hotkey listener on a keyboard
// source.
using System;
using System.Collections.Generic;

namespace WindowsInput.Events.Sources
{
    /// <summary>
    /// Raises <see cref="Triggered"/> once each time the keys held down become exactly the chord's
    /// keys, while <see cref="Enabled"/>.
    /// </summary>
    public class KeyChordEventSource
    {
        private readonly ChordClick _chord;
        private readonly HashSet<KeyCode> _chordKeys;
        private readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public KeyChordEventSource(IKeyboardEventSource source, ChordClick chord)
        {
            _chord = chord;
            _chordKeys = new HashSet<KeyCode>(chord.Keys);
            source.KeyDown += (s, e) =>
            {
                _down.Add(e.Data.Key);
                if (Enabled && _down.SetEquals(_chordKeys))
                {
                    Triggered?.Invoke(this, new KeyChordEventArgs(_chord));
                }
            };
            source.KeyUp += (s, e) => _down.Remove(e.Data.Key);
        }

        public event EventHandler<KeyChordEventArgs> Triggered;

        public bool Enabled { get; set; }

        /// <summary>
        /// Whether the held keys are forgotten when the parent source is switched on or off. The
        /// hook source here is never switched, so this has nothing to reset.
        /// </summary>
        public bool Reset_On_Parent_EnabledChanged { get; set; }
    }

    /// <summary>
    /// The chord that was pressed.
    /// </summary>
    public class KeyChordEventArgs : EventArgs
    {
        public KeyChordEventArgs(ChordClick chord)
        {
            Chord = chord;
        }

        public ChordClick Chord { get; }
    }
}
