/*
 * Declares the read operations that serve editorially defined resources. They return bundles,
 * program cards, a radio local news configuration, and spot list cards already mapped to
 * ProgramData. Most card lookups are keyed by a bundle slug or URN, a genre, a channel or a title.
 * They are narrowed by a ResourceType or a resource type name and, where nullable limit and offset
 * are taken, paged by the caller's values.
 */
using System;
using System.Collections.Generic;
using EVVEVAN.Common.LinqToMU.Models;
using EVVEVAN.Redesign.PsdbService.Service.Model;

namespace EVVEVAN.Redesign.PsdbService.Service.Contract
{
    public interface IPsdbRepository
    {
        /// <summary>
        /// Returns the cards of the series reached from the series relations of the named spot
        /// list, mapped to ProgramData.
        /// </summary>
        IEnumerable<ProgramData> GetLatestProgramCardsFromSpotlist(string spotListSlug, ResourceType resourceType, bool withBundleImage = false);
        IEnumerable<ProgramCard> GetProgramCardsByGenre(string genre, ResourceType resourceType, int limit);
        /// <summary>
        /// In PsdbRepository, resourceType arrives here as a string and is compared directly with a
        /// card's primary asset kind, while the ResourceType overloads pass the enum's name.
        /// </summary>
        IEnumerable<ProgramCard> GetLatestProgramCardsFromBundle(string bundleSlug, string resourceType, int offset, int limit,
                                                                 bool withBundleImage = false);

        IEnumerable<Bundle> GetBundleFromSlug(string slug, bool? isDrChannel, ChannelType channelType);
        IEnumerable<ProgramCard> GetProgramCardsBySlugAndTitle(ResourceType resourceType, string bundleSlug, string title,
                                                                DateTime startTime, DateTime endTime, int? limit, int? offset);
        IEnumerable<ProgramCard> GetProgramCardsByRelationAndPublishedAssets(string resourceType, string bundleUrn, int? limit, int? offset);
        IEnumerable<ProgramCard> ProgramsByBroadcastChannelAndRelationslug(string broadcastChannel, string relationSlug, ResourceType resourceType, DateTime startTime, DateTime endTime, int? limit);
        IEnumerable<ProgramCard> GetHourlyNews(string channel);
        /// <summary>
        /// PsdbRepository returns null when the configuration is missing or holds no channel
        /// entries.
        /// </summary>
        RadioLocalNewsConfiguration GetRadioLocalNewsConfiguration(string configurationName);
        Bundle GetBundleFromBundleUrn(string urn);
        IEnumerable<ProgramCard> GetProgramCardByBundleSlug(string bundleSlug, int? limit, int? offset);
    }
}
