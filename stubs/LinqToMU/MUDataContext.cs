// Stand-in for the metadata service's client library: reads a local JSON store in place of the
// remote metadata service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using EVVEVAN.Common.LinqToMU.Models;

namespace EVVEVAN.Common.LinqToMU
{
    public class MUDataContext
    {
        private static readonly JsonSerializerOptions Options =
            new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        private readonly JsonElement _configs;

        /// <summary>
        /// serviceUri is the path of the JSON store; a relative path is taken from the
        /// application's base directory.
        /// </summary>
        public MUDataContext(string serviceUri)
        {
            using (var store = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, serviceUri))))
            {
                Bundles = store.RootElement.GetProperty("Bundles").Deserialize<List<Bundle>>(Options).AsQueryable();
                ProgramCards = store.RootElement.GetProperty("ProgramCards").Deserialize<List<ProgramCard>>(Options).AsQueryable();
                _configs = store.RootElement.GetProperty("Configs").Clone();
            }
        }

        public IQueryable<Bundle> Bundles { get; }

        public IQueryable<ProgramCard> ProgramCards { get; }

        /// <summary>
        /// The named configuration document, or default(T) when the store has no such name.
        /// </summary>
        public T Config<T>(string name)
        {
            return _configs.TryGetProperty(name, out var config) ? config.Deserialize<T>(Options) : default(T);
        }
    }
}
