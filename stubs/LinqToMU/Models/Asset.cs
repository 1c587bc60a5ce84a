// Stand-in for the metadata service's client library.
using System;

namespace EVVEVAN.Common.LinqToMU.Models
{
    public class Asset
    {
        public string Kind { get; set; }
        public string Uri { get; set; }
        public DateTime StartPublish { get; set; }
        public DateTime EndPublish { get; set; }
    }
}
