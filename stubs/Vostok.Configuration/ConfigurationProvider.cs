// Stand-in for Vostok.Configuration and Vostok.Configuration.Sources.ClusterConfig: binds settings from a source to a type.
using System.Collections;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Reflection;
using Vostok.ClusterConfig.Client.Abstractions;
using Vostok.Configuration.Abstractions;

namespace Vostok.Configuration
{
    public class ConfigurationProvider : IConfigurationProvider
    {
        private readonly ImmutableDictionary<Type, IConfigurationSource> sources;

        private ConfigurationProvider(ImmutableDictionary<Type, IConfigurationSource> sources) => this.sources = sources;

        public static ConfigurationProvider Default { get; } = new(ImmutableDictionary<Type, IConfigurationSource>.Empty);

        public TSettings Get<TSettings>()
        {
            if (!sources.TryGetValue(typeof(TSettings), out var source))
                throw new InvalidOperationException($"No configuration source is set for {typeof(TSettings).Name}.");

            // Each call reads the source and binds afresh, whereas Vostok's ConfigurationProvider
            // caches the bound settings and refreshes them when the source reports a change.
            return (TSettings) Bind(typeof(TSettings), source.Get(), null)!;
        }

        public IConfigurationProvider WithSourceFor<TSettings>(IConfigurationSource source) =>
            new ConfigurationProvider(sources.SetItem(typeof(TSettings), source));

        private static object? Bind(Type type, ISettingsNode? node, object? current)
        {
            if (node == null)
                return current ?? (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null);

            var converter = TypeDescriptor.GetConverter(type);
            if (type == typeof(string) || (type != typeof(object) && converter.CanConvertFrom(typeof(string)) && !typeof(IEnumerable).IsAssignableFrom(type)))
                return node.Value == null ? current : converter.ConvertFromInvariantString(node.Value);

            var elementType = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (elementType != null && typeof(IEnumerable).IsAssignableFrom(type))
            {
                var list = (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType))!;
                foreach (var child in node.Children)
                    list.Add(Bind(elementType, child, null));
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }

                return type.IsAssignableFrom(list.GetType()) ? list : Activator.CreateInstance(type, list);
            }

            var result = current ?? Activator.CreateInstance(type)!;
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
                if (node[field.Name] is { } child)
                    field.SetValue(result, Bind(field.FieldType, child, field.GetValue(result)));
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
                if (node[property.Name] is { } child)
                    property.SetValue(result, Bind(property.PropertyType, child, property.GetValue(result)));
            return result;
        }
    }
}

namespace Vostok.Configuration.Sources.ClusterConfig
{
    public class ClusterConfigSourceSettings
    {
        public ClusterConfigSourceSettings(IClusterConfigClient client, string prefix)
        {
            Client = client;
            Prefix = prefix;
        }

        public IClusterConfigClient Client { get; }
        public string Prefix { get; }
    }

    public class ClusterConfigSource : IConfigurationSource
    {
        private readonly ClusterConfigSourceSettings settings;

        public ClusterConfigSource(ClusterConfigSourceSettings settings) => this.settings = settings;

        /// <summary>
        /// The client is read once per call, whereas Vostok's configuration sources publish changes
        /// through an observable that providers subscribe to.
        /// </summary>
        public ISettingsNode? Get() => settings.Client.Get(settings.Prefix);
    }
}
