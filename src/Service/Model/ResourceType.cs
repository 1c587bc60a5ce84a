/*
 * Names the asset kinds that card queries filter on by name.
 */
namespace EVVEVAN.Redesign.PsdbService.Service.Model
{
    public enum ResourceType
    {
        VideoResource = 0,
        AudioResource = 1,
        All = 2
    }
}
