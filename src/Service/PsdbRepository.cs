/*
 * Queries the MU data store through one MUDataContext, built in the constructor from the
 * MuServiceUri app setting, for bundles, program cards and a radio local news configuration. Most
 * card queries combine a Series relation match, by slug or URN, with a check that an Image asset
 * is published at a given time. Several also filter on the card's primary asset kind through
 * GetResourceTypeMethodExpression. Paged methods hand their query to GetResultSet, and the spot
 * list method maps its cards to ProgramData through MapProgramCardToProgram. Most results are
 * returned as queries that run when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using EVVEVAN.Common.LinqToMU;
using EVVEVAN.Common.LinqToMU.Models;
using EVVEVAN.Redesign.PsdbService.Service.Contract;
using EVVEVAN.Redesign.PsdbService.Service.Model;

namespace EVVEVAN.Redesign.PsdbService.Service
{
    [Serializable]
    public class PsdbRepository : IPsdbRepository
    {
        /// <summary>
        /// Shared by every method, so all queries go to the service address read once in the
        /// constructor.
        /// </summary>
        private readonly MUDataContext _psdb;

        /// <summary>
        /// Opretter et PsdbRepository objekt, som DRs api kan benytte til at hente redaktionelt definerede ressourcer
        /// </summary>
        public PsdbRepository()
        {
            // A missing or empty setting stops construction with ConfigurationErrorsException, so
            // no instance exists without a data context.
            var muServiceUri = ConfigurationManager.AppSettings["MuServiceUri"];
            if (string.IsNullOrEmpty(muServiceUri))
                throw new ConfigurationErrorsException("MuServiceUri key is not set in web.config, please fix it.");
            _psdb = new MUDataContext(muServiceUri);
        }

        public IEnumerable<ProgramData> GetLatestProgramCardsFromSpotlist(string spotListSlug, ResourceType resourceType,
            bool withBundleImage = false)
        {
            if (string.IsNullOrEmpty(spotListSlug))
                throw new ArgumentNullException("spotListSlug", "spotListSlug cannot be null or empty!");

            // Holds the series URNs found in two hops: spot list bundle to Series relation, then
            // the card at that relation's URN to the card's own first Series relation.
            var bundleUrns = new List<string>();
            _psdb.Bundles.Where(bundle => bundle.Slug == spotListSlug)
                .SelectMany(bundle => bundle.Relations.Where(relation => relation.BundleType == BundleType.Series))
                .ToList()
                .ForEach(relation =>
                         {
                             // One query per relation; a relation whose URN matches no card, or a
                             // card with no Series relation, adds nothing to the list.
                             var programCard =
                                 _psdb.ProgramCards.FirstOrDefault(p => p.Urn == relation.Urn);
                             if (programCard != null)
                             {
                                 var bundleRelation =
                                     programCard.Relations.FirstOrDefault(r => r.BundleType == BundleType.Series);

                                 if (bundleRelation != null)
                                     bundleUrns.Add(bundleRelation.Urn);
                             }
                         });

            // bundleUrns is matched against the cards' series relations, so the result holds the
            // cards of the series found above.
            var result = _psdb.ProgramCards.Where(GetResourceTypeMethodExpression(resourceType.ToString()))
                                 .Where(pc => pc.Relations.Any(r => r.BundleType == BundleType.Series && bundleUrns.Contains(r.Urn)))
                                 .Where(
                                     pc =>
                                     pc.Assets.Any(
                                    asset =>
                                         asset.Kind == "Image" && asset.StartPublish <= DateTime.Now &&
                                         asset.EndPublish >= DateTime.Now));

            // Any runs the query once to test for rows. The mapping is applied lazily afterwards,
            // and each card it receives has a Series relation because of the filter above.
            return result.Any() ? result.Select(MapProgramCardToProgram) : Enumerable.Empty<ProgramData>();
        }

        public IEnumerable<Bundle> GetBundleFromSlug(string slug, bool? isDrChannel, ChannelType channelType)
        {
            // The check covers empty strings as well as null, and both throw
            // ArgumentNullException.
            if(string.IsNullOrEmpty(slug))
                throw new ArgumentNullException("slug", "slug cannot be null or empty!");

            // A null isDrChannel matches only bundles whose DrChannel is null.
            var result =  _psdb.Bundles
                                .Where(bundle => bundle.Slug == slug && bundle.ChannelType == channelType)
                                .Where(bundle => bundle.DrChannel == isDrChannel);

            // Returned unexecuted; a caller that enumerates twice queries twice.
            return result;
        }


        public RadioLocalNewsConfiguration GetRadioLocalNewsConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
                throw new ArgumentNullException("configurationName", "configurationName cannot be null or empty!");

            var result = _psdb.Config<RadioLocalNewsConfiguration>(configurationName);

            // A configuration with an empty ChannelsAndNews is treated like a missing one, so
            // callers see null in both cases.
            return result != null && result.ChannelsAndNews.Any() ? result : null;
        }

        public Bundle GetBundleFromBundleUrn(string bundleUrn)
        {
            if (string.IsNullOrEmpty(bundleUrn))
                throw new ArgumentNullException("bundleUrn", "bundleUrn cannot be null!");

            // URN is compared exactly; no match gives null rather than an exception.
            var result = _psdb.Bundles
                    .Where(bundle => bundle.Urn == bundleUrn)
                    .FirstOrDefault();

            return result;
        }


        /// <summary>
        /// Paging applies offset only together with limit. For example, limit 10 with offset 20
        /// yields items 21 to 30, limit 10 alone yields items 1 to 10, and an offset without a
        /// limit returns the whole collection.
        /// </summary>
        private static IEnumerable<T> GetResultSet<T>(IEnumerable<T> collection, int? limit, int? offset)
            where T : class
        {
            if (limit.HasValue && offset.HasValue)
                return collection.Skip(offset.Value).Take(limit.Value);

            return limit.HasValue ? collection.Take(limit.Value) : collection;
        }

        private ProgramData MapProgramCardToProgram(ProgramCard programCard)
        {
            if (programCard == null)
                throw new ArgumentNullException("programCard", "programCard cannot be null.");

            // The series slug comes from the first Series relation; a card lacking one cannot be
            // mapped and raises KeyNotFoundException naming its slug.
            var relation = programCard.Relations.FirstOrDefault(p => p.BundleType == BundleType.Series);

            if (relation == null)
                throw new KeyNotFoundException(string.Format("the programcard with slug: {0} has no Bundle relation of type Series",programCard.Slug));

            // Takes the first Image asset regardless of its publish window; with none the image
            // URL is an empty string, not null.
            var asset = programCard.Assets.FirstOrDefault(a => a.Kind == "Image");
            var uri = string.Empty;
            if (asset != null)
                uri = asset.Uri;

            return new ProgramData
            {
                Slug = programCard.Slug,
                Title = programCard.Title,
                ProgramSeriesSlug = relation.Slug,
                ImageUrl = uri,
                BroadcastTime = programCard.PrimaryBroadcastStartTime,
                MediaType = programCard.ChannelType == ChannelType.Radio ? ResourceType.AudioResource.ToString() : ResourceType.VideoResource.ToString(),
            };
        }

        public IEnumerable<ProgramCard> GetProgramCardsBySlugAndTitle(ResourceType resourceType, string bundleSlug, string title, 
            DateTime startTime, DateTime endTime, int? limit, int? offset)
        {
            // No argument checks here: a null title or slug simply matches cards whose fields
            // compare equal under the provider.
            var result = _psdb.ProgramCards.Where(GetResourceTypeMethodExpression(resourceType.ToString()))
                                .Where(p => p.Title == title && p.Relations.Any(r => r.BundleType == BundleType.Series &&
                                            r.Slug == bundleSlug))
                                .Where(p => p.Assets.Any(a => a.Kind == "Image" && a.StartPublish <= startTime
                                            && a.EndPublish >= endTime));
            return GetResultSet(result, limit, offset);
        }

        public IEnumerable<ProgramCard> GetProgramCardsByGenre(string genre, ResourceType resourceType, int limit)
        {
            if (string.IsNullOrEmpty(genre))
                throw new ArgumentNullException("genre", "genre cannot be null or empty!");

            if (string.IsNullOrEmpty(resourceType.ToString()))
                throw new ArgumentNullException("resourceType", "resourceType cannot be null or empty!");

            // Here the asset kind, not the card's primary asset kind, is compared with the
            // resource type name; a card with several matching assets is taken once, at its
            // newest.
            var programCards = _psdb.ProgramCards
                                      .SelectMany(pc => pc.Assets, (pc, asset) => new { pc, asset })
                                      .Where(ab =>
                                             ab.asset.Kind == resourceType.ToString() &&
                                             ab.pc.OnlineGenreText == genre &&
                                             ab.asset.StartPublish <= DateTime.Now &&
                                             ab.asset.EndPublish >= DateTime.Now)
                                      .OrderByDescending(ab => ab.asset.StartPublish)
                                      .Select(ab => ab.pc)
                                      .Distinct()
                                      .Take(limit);

            // Any executes the query to decide between returning it and an empty sequence.
            return programCards.Any() ? programCards : Enumerable.Empty<ProgramCard>();
        }

        public IEnumerable<ProgramCard> GetLatestProgramCardsFromBundle(string bundleSlug, 
                                                                        string resourceType, int offset, int limit,
                                                                        bool withBundleImage = false)
        {
            if(string.IsNullOrEmpty(bundleSlug))
                throw new ArgumentNullException("bundleSlug", "bundleSlug cannot be null or empty");

            // Left as a query so Contains below is folded into the card query instead of loading
            // URNs first.
            var bundleUrns = _psdb.Bundles.Where(bundle => bundle.Slug == bundleSlug)
                                                .SelectMany(
                                                    bundle => bundle.Relations.Where(p => p.BundleType == BundleType.Series))
                                                .Select(p => p.Urn);

            // Each card is paired with each of its Series relations, so the URN test runs per
            // relation.
            var result = _psdb.ProgramCards.Where(GetResourceTypeMethodExpression(resourceType))
                                            .SelectMany(pc => pc.Relations
                                                .Where(r => r.BundleType == BundleType.Series), (pc, r) => new { pc, r })
                                            .Where(
                                                ab =>
                                                    bundleUrns.Contains(ab.r.Urn) &&
                                                    ab.pc.Assets.Any(a => a.Kind == "Image" &&
                                                                          a.StartPublish <= DateTime.Now &&
                                                                          a.EndPublish >= DateTime.Now))
                                            .Where(
                                                ab =>
                                                ab.pc.StartPublish <= DateTime.Now &&
                                                ab.pc.EndPublish >= DateTime.Now)
                                            .OrderByDescending(p => p.pc.StartPublish)
                                            .Select(p => p.pc)
                                            .Skip(offset)
                                            .Take(limit);
            return result.Any() ? result : Enumerable.Empty<ProgramCard>();
        }

        public IEnumerable<ProgramCard> GetProgramCardsByRelationAndPublishedAssets(string resourceType, string bundleUrn,
                                                                                    int? limit, int? offset)
        {
            // Matches one series by exact URN and orders by the card's StartPublish, newest first,
            // before GetResultSet pages.
            var result = _psdb.ProgramCards.Where(GetResourceTypeMethodExpression(resourceType))
                             .Where(p => p.Relations.Any(r => r.BundleType == BundleType.Series &&
                                                              r.Urn == bundleUrn))
                             .Where(p => p.Assets.Any(a => a.Kind == "Image" && a.StartPublish <= DateTime.Now
                                                           && a.EndPublish >= DateTime.Now))
                             .OrderByDescending(p => p.StartPublish);

            return GetResultSet(result, limit, offset);
        }

        public IEnumerable<ProgramCard> GetProgramCardByBundleSlug(string bundleSlug, int? limit, int? offset)
        {
            // Unlike the neighbouring methods, this applies no resource type filter, so cards of
            // any primary asset kind qualify.
            var result = _psdb.ProgramCards.Where(p => p.Relations.Any(r => r.BundleType == BundleType.Series &&
                                                              r.Slug == bundleSlug))
                                .Where(p => p.Assets.Any(a => a.Kind == "Image" && a.StartPublish <= DateTime.Now
                                                           && a.EndPublish >= DateTime.Now))
                                .OrderByDescending(p => p.StartPublish);

            return GetResultSet(result, limit, offset);

        }

        public IEnumerable<ProgramCard> ProgramsByBroadcastChannelAndRelationslug(string broadcastChannel, string relationSlug, ResourceType resourceType, DateTime startTime, DateTime endTime, int? limit)
        {
            if (string.IsNullOrEmpty(broadcastChannel))
                throw new ArgumentNullException("broadcastChannel", "broadcastChannel cannot be null or empty!");

            if (string.IsNullOrEmpty(relationSlug))
                throw new ArgumentNullException("relationSlug", "relationSlug cannot be null or empty!");

            var bundleUrns = new List<string>();

            _psdb.Bundles.FirstOrDefault(bundle => bundle.Slug == relationSlug)
                ?.Relations.Where(relation => relation.BundleType == BundleType.Series)
                .ToList()
                .ForEach(relation =>
                         {
                             var programCard =
                                 _psdb.ProgramCards.FirstOrDefault(p => p.Urn == relation.Urn);
                             if (programCard == null) return;

                             var bundleRelation =
                                 programCard.Relations.FirstOrDefault(r => r.BundleType == BundleType.Series);

                             if (bundleRelation != null)
                                 bundleUrns.Add(bundleRelation.Urn);
                         });

            // The image asset must be published by startTime and stay published until at least
            // endTime, and cards are ordered by primary broadcast start, newest first.
            var result = _psdb.ProgramCards.Where(GetResourceTypeMethodExpression(resourceType.ToString()))
                .Where(pc => pc.BroadcastChannel == broadcastChannel &&
                                    pc.Assets.Any(a => a.Kind == "Image" && a.StartPublish <= startTime && a.EndPublish >= endTime))
                .Where(p => p.Relations.Any(r => r.BundleType == BundleType.Series && r.Slug == relationSlug))
                .OrderByDescending(p => p.PrimaryBroadcastStartTime);

            // Passing a null offset means only limit is applied, so the first limit cards are
            // returned or all of them when limit is null.
            return GetResultSet(result, limit, null);
        }

        public IEnumerable<ProgramCard> GetHourlyNews(string channel)
        {
            if (string.IsNullOrEmpty(channel))
                throw new ArgumentNullException("channel", "channel cannot be null or empty!");

            // Filters by Site rather than BroadcastChannel and always asks for video cards, with
            // no limit on the number returned.
            var result = _psdb.ProgramCards.Where(pc => pc.Site == channel && pc.PrimaryAssetKind == "VideoResource")

                                .OrderByDescending(pc => pc.PrimaryBroadcastStartTime);
            return result;
        }

        /// <summary>
        /// Built as an expression tree so the provider can translate it. The comparison is by name,
        /// so AudioResource matches cards whose PrimaryAssetKind is the string AudioResource.
        /// </summary>
        private Expression<Func<ProgramCard, bool>> GetResourceTypeMethodExpression(string resourceType)
        {
            return p => p.PrimaryAssetKind == resourceType;
        }
    }
}
