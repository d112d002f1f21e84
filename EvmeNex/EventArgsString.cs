using System;

namespace EvmeNex
{
    /// <summary>
    /// Carries one string with an event; it is set only at construction and may be null.
    /// </summary>
    public class EventArgsString : EventArgs
    {
        public EventArgsString(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
