// Stand-in for the DeltaDNA SDK's GameEvent: an event name and its parameters, in the order
// they were added.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        internal readonly string Name;
        internal readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        /// <summary>A key added again keeps its place and takes the new value.</summary>
        public void AddParam(string key, object value)
        {
            Parameters[key] = value;
        }
    }
}
