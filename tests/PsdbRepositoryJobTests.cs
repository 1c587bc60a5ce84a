/*
 * Runs each job of the repository once against the tests/store.json fixture, opening a fresh
 * repository through Store.Open, which first rewrites the MuServiceUri setting. Most assertions
 * join the returned slugs with spaces, so one string checks both which cards come back and their
 * order. Two tests use Assert.Equivalent with strict set, which also fails if the mapped objects
 * carry properties beyond those listed.
 */
using System;
using System.Configuration;
using System.Linq;
using EVVEVAN.Common.LinqToMU.Models;
using EVVEVAN.Redesign.PsdbService.Service.Model;
using Xunit;

namespace EVVEVAN.Redesign.PsdbService.Tests
{
    /// <summary>
    /// One test for each job of the repository, on tests/store.json.
    /// </summary>
    public class PsdbRepositoryJobTests
    {
        /// <summary>
        /// Passed as both ends of a publish window below, so each such window is a single instant.
        /// </summary>
        private static readonly DateTime Midyear = new DateTime(2026, 6, 1);

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void OpeningReadsMuServiceUri(string muServiceUri)
        {
            // The default store is opened first, so a valid setting is shown to work before a bad
            // one is written.
            Assert.Equal("urn:group", Store.Open().GetBundleFromBundleUrn("urn:group").Urn);
            // For null, Store.Open removes the setting instead of writing it; for the empty string
            // it writes a blank value; opening must throw ConfigurationErrorsException in both
            // cases.
            Assert.Throws<ConfigurationErrorsException>(() => Store.Open(muServiceUri));
        }

        [Fact]
        public void GetLatestProgramCardsFromSpotlistMapsTheCardsOfTheSeriesReached()
        {
            var programs = Store.Open().GetLatestProgramCardsFromSpotlist("spot", ResourceType.VideoResource).ToList();

            // The two series cards come before the four episode cards a1, a2, a3 and b1.
            Assert.Equal("sa sb a1 a2 a3 b1", string.Join(" ", programs.Select(p => p.Slug)));
            // The expected MediaType of sb is AudioResource although the call passes
            // VideoResource, so the mapped value is not copied from the argument.
            Assert.Equivalent(new[]
            {
                new { Title = "Series A", Slug = "sa", ProgramSeriesSlug = "series-a", ImageUrl = "sa.jpg",
                      BroadcastTime = new DateTime(2000, 1, 5, 20, 0, 0), MediaType = "VideoResource" },
                new { Title = "Series B", Slug = "sb", ProgramSeriesSlug = "series-b", ImageUrl = "sb.jpg",
                      BroadcastTime = new DateTime(2000, 1, 6, 8, 0, 0), MediaType = "AudioResource" }
            }, programs.Take(2), strict: true);
        }

        [Fact]
        public void GetProgramCardsByGenreOrdersByTheNewestMatchingAssetOncePerCard()
        {
            // Each card appears once, ordered by its newest matching asset; the limit of 10 is
            // above the three results, so it cuts nothing.
            Assert.Equal("a1 a5 a2", Store.Slugs(Store.Open().GetProgramCardsByGenre("drama", ResourceType.VideoResource, 10)));
        }

        [Fact]
        public void GetLatestProgramCardsFromBundlePagesThePublishedCardsOfItsSeries()
        {
            // With paging arguments 1 and 3, the expected page holds episodes a1 and b1 from two
            // series plus the series card sa.
            Assert.Equal("a1 b1 sa", Store.Slugs(Store.Open().GetLatestProgramCardsFromBundle("group", "VideoResource", 1, 3)));
        }

        [Fact]
        public void GetBundleFromSlugMatchesChannelTypeAndDrChannel()
        {
            var bundles = Store.Open().GetBundleFromSlug("dup", true, ChannelType.TV);

            // Only dup1 and dup4 match both the TV channel type and DrChannel true, and they are
            // expected in that order.
            Assert.Equal(new[] { "dup1", "dup4" }, bundles.Select(b => b.Urn));
        }

        [Fact]
        public void GetProgramCardsBySlugAndTitlePagesTheTitledCardsWithAnImageOverTheWindow()
        {
            // The window is a single instant, and the two 1s page the result.
            var programCards = Store.Open().GetProgramCardsBySlugAndTitle(ResourceType.VideoResource, "series-a", "Episode",
                                                                           Midyear, Midyear, 1, 1);

            // Of the episode cards, only a2 is expected from this page.
            Assert.Equal("a2", Store.Slugs(programCards));
        }

        [Fact]
        public void GetProgramCardsByRelationAndPublishedAssetsOrdersNewestFirst()
        {
            var programCards = Store.Open().GetProgramCardsByRelationAndPublishedAssets("VideoResource", "urn:series:a", null, null);

            // Newest first puts the series card sa last; a5, which GetProgramCardByBundleSlug
            // returns first, is not expected here.
            Assert.Equal("a2 a1 a3 sa", Store.Slugs(programCards));
        }

        [Fact]
        public void ProgramsByBroadcastChannelAndRelationslugOrdersByBroadcast()
        {
            var repository = Store.Open();
            // Sorted by broadcast time, the episodes come back as a3, a2, a1, the reverse of their
            // slug order.
            var programCards = repository.ProgramsByBroadcastChannelAndRelationslug("dr1", "series-a", ResourceType.VideoResource,
                                                                                     Midyear, Midyear, 10);

            Assert.Equal("a3 a2 a1", Store.Slugs(programCards));
            // An unknown relation slug gives an empty result rather than an exception.
            Assert.Empty(repository.ProgramsByBroadcastChannelAndRelationslug("dr1", "unknown", ResourceType.VideoResource,
                                                                              Midyear, Midyear, 10));
        }

        [Fact]
        public void GetHourlyNewsReturnsTheChannelsVideoCardsNewestFirst()
        {
            // n2 is expected before n1, newest first.
            Assert.Equal("n2 n1", Store.Slugs(Store.Open().GetHourlyNews("news")));
        }

        [Fact]
        public void GetRadioLocalNewsConfigurationReadsTheNamedConfiguration()
        {
            var configuration = Store.Open().GetRadioLocalNewsConfiguration("local");

            // Cid is compared as a string, and strict mode also rules out any further property on
            // each channel entry.
            Assert.Equivalent(new[]
            {
                new { Title = "P4 Fyn", ProgramSeriesSlug = "p4-fyn-nyheder", PrimaryChannel = "p4fyn", Cid = "1" },
                new { Title = "P4 Trekanten", ProgramSeriesSlug = "p4-trekanten-nyheder", PrimaryChannel = "p4trekanten", Cid = "2" }
            }, configuration.ChannelsAndNews, strict: true);
        }

        [Fact]
        public void GetBundleFromBundleUrnFindsTheBundle()
        {
            // The lookup by URN is checked through the slug of the bundle it finds.
            Assert.Equal("group", Store.Open().GetBundleFromBundleUrn("urn:group").Slug);
        }

        [Fact]
        public void GetProgramCardByBundleSlugTakesAllResourceTypesNewestFirst()
        {
            // The limit of 4 leaves out the fifth card sa, which the rule tests get back when no
            // limit is given; a5 leads.
            Assert.Equal("a5 a2 a1 a3", Store.Slugs(Store.Open().GetProgramCardByBundleSlug("series-a", 4, null)));
        }
    }
}
