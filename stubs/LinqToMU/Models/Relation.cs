// Stand-in for the metadata service's client library.
namespace EVVEVAN.Common.LinqToMU.Models
{
    /// <summary>
    /// A link from a bundle or program card to another bundle or program card.
    /// </summary>
    public class Relation
    {
        public BundleType BundleType { get; set; }
        public string Urn { get; set; }
        public string Slug { get; set; }
    }
}
