// Stand-in for the metadata service's client library.
using System;
using System.Collections.Generic;

namespace EVVEVAN.Common.LinqToMU.Models
{
    public class ProgramCard
    {
        public string Urn { get; set; }
        public string Slug { get; set; }
        public string Title { get; set; }
        public string Site { get; set; }
        public string BroadcastChannel { get; set; }
        public string PrimaryAssetKind { get; set; }
        public string OnlineGenreText { get; set; }
        public DateTime StartPublish { get; set; }
        public DateTime EndPublish { get; set; }
        public DateTime PrimaryBroadcastStartTime { get; set; }
        public ChannelType ChannelType { get; set; }
        public List<Relation> Relations { get; set; } = new List<Relation>();
        public List<Asset> Assets { get; set; } = new List<Asset>();
    }
}
