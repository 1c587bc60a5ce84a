// Stand-in for the metadata service's client library.
using System.Collections.Generic;

namespace EVVEVAN.Common.LinqToMU.Models
{
    public class Bundle
    {
        public string Urn { get; set; }
        public string Slug { get; set; }
        public ChannelType ChannelType { get; set; }
        public bool? DrChannel { get; set; }
        public List<Relation> Relations { get; set; } = new List<Relation>();
    }
}
