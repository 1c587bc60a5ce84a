/*
 * Checks the argument guards and edge rules that the jobs rest on. CallsWith maps each text
 * parameter name to a call that puts the test's string into just that parameter, with valid values
 * everywhere else, so one theory row checks that null and the empty string both throw
 * ArgumentNullException naming that parameter. Further theories pin the publish-window rule of
 * GetProgramCardsBySlugAndTitle, an offset being ignored without a limit, exact matching of a null
 * DrChannel, and null configuration results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVEVAN.Common.LinqToMU.Models;
using EVVEVAN.Redesign.PsdbService.Service.Contract;
using EVVEVAN.Redesign.PsdbService.Service.Model;
using Xunit;

namespace EVVEVAN.Redesign.PsdbService.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on, where the job tests do not reach them.
    /// </summary>
    public class PsdbRepositoryRuleTests
    {
        /// <summary>
        /// Each key must equal the ParamName the repository reports, since the theory compares
        /// them; the two ProgramsByBroadcastChannelAndRelationslug entries each vary one of its two
        /// text parameters.
        /// </summary>
        private static readonly Dictionary<string, Func<IPsdbRepository, string, object>> CallsWith =
            new Dictionary<string, Func<IPsdbRepository, string, object>>
            {
                ["spotListSlug"] = (r, s) => r.GetLatestProgramCardsFromSpotlist(s, ResourceType.VideoResource),
                ["slug"] = (r, s) => r.GetBundleFromSlug(s, true, ChannelType.TV),
                ["configurationName"] = (r, s) => r.GetRadioLocalNewsConfiguration(s),
                ["bundleUrn"] = (r, s) => r.GetBundleFromBundleUrn(s),
                ["genre"] = (r, s) => r.GetProgramCardsByGenre(s, ResourceType.VideoResource, 1),
                ["bundleSlug"] = (r, s) => r.GetLatestProgramCardsFromBundle(s, "VideoResource", 0, 1),
                ["broadcastChannel"] = (r, s) => r.ProgramsByBroadcastChannelAndRelationslug(
                    s, "series-a", ResourceType.VideoResource, DateTime.Now, DateTime.Now, 1),
                ["relationSlug"] = (r, s) => r.ProgramsByBroadcastChannelAndRelationslug(
                    "dr1", s, ResourceType.VideoResource, DateTime.Now, DateTime.Now, 1),
                ["channel"] = (r, s) => r.GetHourlyNews(s)
            };

        [Theory]
        [InlineData("spotListSlug")]
        [InlineData("slug")]
        [InlineData("configurationName")]
        [InlineData("bundleUrn")]
        [InlineData("genre")]
        [InlineData("bundleSlug")]
        [InlineData("broadcastChannel")]
        [InlineData("relationSlug")]
        [InlineData("channel")]
        public void NullOrEmptyTextArgumentThrows(string parameter)
        {
            var repository = Store.Open();

            // The empty string is expected to raise ArgumentNullException too, not
            // ArgumentException.
            foreach (var value in new[] { null, "" })
                Assert.Equal(parameter, Assert.Throws<ArgumentNullException>(() => CallsWith[parameter](repository, value)).ParamName);
        }

        /// <summary>
        /// The first window lies inside the image publishing of the four episodes and returns a1 to
        /// a4; the second starts earlier and the third ends later, and both return nothing. The
        /// series card sa, titled Series A, is in no row.
        /// </summary>
        [Theory]
        [InlineData(2095, 2099, "a1 a2 a3 a4")]
        [InlineData(1999, 2050, "")]
        [InlineData(2050, 2101, "")]
        public void GetProgramCardsBySlugAndTitleNeedsAnImagePublishedFromStartThroughEnd(int startYear, int endYear, string slugs)
        {
            var programCards = Store.Open().GetProgramCardsBySlugAndTitle(ResourceType.VideoResource, "series-a", "Episode",
                new DateTime(startYear, 1, 1), new DateTime(endYear, 1, 1), null, null);

            Assert.Equal(slugs, Store.Slugs(programCards));
        }

        [Theory]
        [InlineData(2, 1, "a2 a1")]
        [InlineData(null, 1, "a5 a2 a1 a3 sa")]
        public void OffsetIsAppliedOnlyWithLimit(int? limit, int? offset, string slugs)
        {
            // From the unpaged order a5 a2 a1 a3 sa, limit 2 with offset 1 skips a5 and takes a2
            // a1; with no limit the offset of 1 is ignored and all five come back.
            Assert.Equal(slugs, Store.Slugs(Store.Open().GetProgramCardByBundleSlug("series-a", limit, offset)));
        }

        [Fact]
        public void GetBundleFromSlugWithNullDrChannelMatchesOnlyNullDrChannel()
        {
            // A null DrChannel is not a wildcard: it matches only dup2, while true matches dup1
            // and dup4.
            Assert.Equal("dup2", Assert.Single(Store.Open().GetBundleFromSlug("dup", null, ChannelType.TV)).Urn);
        }

        [Theory]
        [InlineData("unknown")]
        [InlineData("empty")]
        public void GetRadioLocalNewsConfigurationGivesNullWithoutChannels(string configurationName)
        {
            // Both a name absent from the store and the configuration named empty, which by the
            // test's name has no channels, give null.
            Assert.Null(Store.Open().GetRadioLocalNewsConfiguration(configurationName));
        }
    }
}
