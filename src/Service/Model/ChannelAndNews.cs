/*
 * Plain record pairing a title and program series slug with a primary channel and Cid.
 */
namespace EVVEVAN.Redesign.PsdbService.Service.Model
{
    public class ChannelAndNews
    {
        public string Title { get; set; }
        public string ProgramSeriesSlug { get; set; }
        public string PrimaryChannel { get; set; }
        public string Cid { get; set; }
    }
}
