using System;

namespace EvmeNex
{
    /// <summary>
    /// Carries one bool with an event; it is set only at construction.
    /// </summary>
    public class EventArgsBool : EventArgs
    {
        public EventArgsBool(bool value)
        {
            Value = value;
        }

        public bool Value { get; private set; }
    }
}
