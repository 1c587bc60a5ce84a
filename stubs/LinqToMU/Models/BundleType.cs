// Stand-in for the metadata service's client library.
namespace EVVEVAN.Common.LinqToMU.Models
{
    public enum BundleType
    {
        Series,
        Spotlist
    }
}
