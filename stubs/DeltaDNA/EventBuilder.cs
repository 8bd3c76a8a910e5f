// Stands in for the DeltaDNA SDK's EventBuilder: keeps the params added.
using System.Collections.Generic;
using System.Linq;

namespace DeltaDNA
{
    public class EventBuilder
    {
        public readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public EventBuilder AddParam(string _key, object _value)
        {
            parameters.Add(new KeyValuePair<string, object>(_key, _value));
            return this;
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", parameters.Select(_p => _p.Key + "=" + _p.Value)) + "}";
        }
    }
}
