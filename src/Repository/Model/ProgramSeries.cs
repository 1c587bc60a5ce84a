/*
 * Plain settable properties for a program series' title, slug, URN and image URL, with no logic.
 */
namespace EVVEVAN.Redesign.PsdbService.Repository.Model
{
    public class ProgramSeries
    {
        public string Title { get; set; }
        public string Slug { get; set; }
        public string Urn { get; set; }
        public string SeriesImageUrl { get; set; }
    }
}
