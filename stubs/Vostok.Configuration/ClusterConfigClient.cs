// Stand-in for Vostok.ClusterConfig.Client: reads the cluster configuration from a local folder.
using Vostok.ClusterConfig.Client.Abstractions;
using Vostok.Configuration.Abstractions;

namespace Vostok.ClusterConfig.Client.Abstractions
{
    public readonly struct ClusterConfigPath
    {
        public ClusterConfigPath(string path) => Segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        public IReadOnlyList<string> Segments { get; }

        public static implicit operator ClusterConfigPath(string path) => new(path);

        public override string ToString() => string.Join("/", Segments);
    }

    public interface IClusterConfigClient
    {
        string Zone { get; }

        /// <summary>The node at the path, or null when there is none.</summary>
        ISettingsNode? Get(ClusterConfigPath path);
    }
}

namespace Vostok.ClusterConfig.Client
{
    /// <summary>
    /// The tree is a folder: a sub-folder is a node whose children are its entries, a file is a node whose
    /// children are its non-empty lines (lines starting with '#' are skipped). The folder is CLUSTER_CONFIG_ROOT,
    /// else the nearest stubs/cluster-config above the program or the working folder. The zone is
    /// CLUSTER_CONFIG_ZONE, else "default". Files are read on every call.
    /// </summary>
    public class ClusterConfigClient : IClusterConfigClient
    {
        public ClusterConfigClient(string root, string zone)
        {
            Root = root;
            Zone = zone;
        }

        public static ClusterConfigClient Default { get; } = new(
            Environment.GetEnvironmentVariable("CLUSTER_CONFIG_ROOT") is {Length: > 0} root ? root : FindDefaultRoot(),
            Environment.GetEnvironmentVariable("CLUSTER_CONFIG_ZONE") is {Length: > 0} zone ? zone : "default");

        public string Root { get; }
        public string Zone { get; }

        public ISettingsNode? Get(ClusterConfigPath path)
        {
            var fullPath = Path.Combine(new[] {Root}.Concat(path.Segments).ToArray());
            return Read(fullPath, path.Segments.Count == 0 ? null : path.Segments[^1]);
        }

        private static ISettingsNode? Read(string path, string? name)
        {
            if (Directory.Exists(path))
                return new SettingsNode(name, null, Directory.EnumerateFileSystemEntries(path)
                    .Select(entry => Path.GetFileName(entry))
                    .Where(entry => !entry.StartsWith('.'))
                    .OrderBy(entry => entry, StringComparer.Ordinal)
                    .Select(entry => Read(Path.Combine(path, entry), entry)!)
                    .ToList());

            if (File.Exists(path))
                return new SettingsNode(name, null, File.ReadAllLines(path)
                    .Select(line => line.Trim())
                    .Where(line => line.Length > 0 && !line.StartsWith('#'))
                    .Select(line => (ISettingsNode) new SettingsNode(null, line))
                    .ToList());

            return null;
        }

        private static string FindDefaultRoot()
        {
            foreach (var start in new[] {AppContext.BaseDirectory, Directory.GetCurrentDirectory()})
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "stubs", "cluster-config");
                    if (Directory.Exists(candidate))
                        return candidate;
                }
            }

            return Path.Combine(Directory.GetCurrentDirectory(), "stubs", "cluster-config");
        }
    }
}
