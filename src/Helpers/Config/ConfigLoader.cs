/*
 * Reads and writes a settings class as XML through XmlSerializer, with a thin named subclass for
 * each of the four settings kinds.
 */
using Clients.MtsPremium.Models;
using Clients.SailPlay.Models;
using Plugin.SailPlay.App.Models;
using System.IO;
using System.Xml.Serialization;

namespace Plugin.SailPlay.App.Helpers.Config
{
    /// <summary>Keeps a config as {type name}.xml beside the plug-in's assembly; a missing file loads the defaults.</summary>
    public class ConfigLoader<T> where T : new()
    {
        /// <summary>
        /// Static per closed generic type, so each T builds its serializer once, and a subclass
        /// such as PluginConfigLoader shares the one of ConfigLoader&lt;PluginConfig&gt;.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

        /// <summary>
        /// Uses the folder of the assembly that defines ConfigLoader, so PluginConfig is stored as
        /// PluginConfig.xml there; the subclass name plays no part.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetDirectoryName(typeof(ConfigLoader<T>).Assembly.Location), typeof(T).Name + ".xml");

        public T Load()
        {
            if (!File.Exists(_path))
                return new T();

            using (var stream = File.OpenRead(_path))
                return (T)Serializer.Deserialize(stream);
        }

        public void Save(T config)
        {
            // File.Create truncates an existing file, so each save replaces the whole file.
            using (var stream = File.Create(_path))
                Serializer.Serialize(stream, config);
        }
    }

    public class PluginConfigLoader : ConfigLoader<PluginConfig> { }

    public class SailPlayConfigLoader : ConfigLoader<SailPlayConfig> { }

    public class MtsConfigLoader : ConfigLoader<MtsConfig> { }

    public class BarcodeScannerConfigLoader : ConfigLoader<BarcodeScannerConfig> { }
}
