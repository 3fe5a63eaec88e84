/*
 * A Serilog enricher that stamps each event with a mutable set of named values; callers can add or
 * remove values after creation, and later events see the change. The Dummy instance has no
 * dictionary, so its setters, Remove and Enrich do nothing. Code can therefore write to the
 * current context without checking whether one exists.
 */
using System.Collections.Generic;
using System.Linq;

using Serilog.Core;
using Serilog.Events;

namespace TelnoVik.Talk.Common.Logs.Enricher
{
    public class LogTopLevelContext : ILogEventEnricher
    {
        private readonly Dictionary<string, object> _properties;

        internal LogTopLevelContext(IEnumerable<(string Name, object Value)> properties)
        {
            _properties = new Dictionary<string, object>();
            // A name listed twice keeps its last value.
            foreach (var (name, value) in properties)
                _properties[name] = value;
        }

        private LogTopLevelContext()
        {
            _properties = null;
        }

        public bool IsDummy => _properties is null;

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            if (IsDummy)
                return;
            foreach (var (name, value) in _properties)
            {
                var property = propertyFactory.CreateProperty(name, value);
                // A property already on the event is kept, so a value logged with the message wins
                // over the same name here.
                logEvent.AddPropertyIfAbsent(property);
            }
        }

        public LogTopLevelContext Set(string name, object value)
        {
            // A null or empty value is ignored rather than clearing an existing entry; only Remove
            // deletes one.
            if (IsDummy || value is null || (value is string strValue && string.IsNullOrEmpty(strValue)))
                return this;
            _properties[name] = value;
            return this;
        }

        public LogTopLevelContext Set(params (string Name, object Value)[] nameValues)
        {
            return Set(nameValues.AsEnumerable());
        }

        public LogTopLevelContext Set(IEnumerable<(string Name, object Value)> nameValues)
        {
            if (IsDummy)
                return this;
            foreach (var (name, value) in nameValues)
                Set(name, value);
            return this;
        }

        /// <summary>
        /// The indexer is write-only: context["Room"] = x does the same as Set("Room", x).
        /// </summary>
        public object this[string name]
        {
            set { Set(name, value); }
        }

        public void Remove(params string[] names)
        {
            if (IsDummy)
                return;
            foreach (var name in names)
                _properties.Remove(name);
        }

        public static readonly LogTopLevelContext Dummy = new LogTopLevelContext();
    }
}
