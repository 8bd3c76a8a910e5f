// Stands in for the analytics library: keeps the events pushed, so a run can print them.
using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;

namespace WelsarioGames.Analytics
{
    public class AGAnalytics : ScriptableObject
    {
        public readonly List<Implementation.AnalyticsEvent> events = new List<Implementation.AnalyticsEvent>();

        public void PushEvent(Implementation.AnalyticsEvent _event)
        {
            events.Add(_event);
        }
    }
}

namespace WelsarioGames.Analytics.Implementation
{
    public class AnalyticsEvent
    {
        public readonly string name;
        public readonly EventBuilder builder;

        public AnalyticsEvent(string _name, EventBuilder _builder)
        {
            name = _name;
            builder = _builder;
        }
    }
}
