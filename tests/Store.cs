using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using EVVEVAN.Common.LinqToMU.Models;
using EVVEVAN.Redesign.PsdbService.Service;
using Xunit;

// Every test rewrites the process-wide MuServiceUri setting.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVVEVAN.Redesign.PsdbService.Tests
{
    internal static class Store
    {
        /// <summary>
        /// Points MuServiceUri at the given store (no setting for null) and opens the repository as a
        /// caller does; the test host reads no App.config of this assembly, so the setting is written here.
        /// </summary>
        public static PsdbRepository Open(string muServiceUri = "store.json")
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("MuServiceUri");
            if (muServiceUri != null)
                config.AppSettings.Settings.Add("MuServiceUri", muServiceUri);
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            return new PsdbRepository();
        }

        public static string Slugs(IEnumerable<ProgramCard> programCards)
        {
            return string.Join(" ", programCards.Select(p => p.Slug));
        }
    }
}
