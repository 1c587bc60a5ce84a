/*
 * Plain data for one program: title, slug, series slug, image URL, media type and broadcast time.
 */
using System;

namespace EVVEVAN.Redesign.PsdbService.Service.Model
{
    public class ProgramData
    {
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ProgramSeriesSlug { get; set; }
        public string ImageUrl { get; set; }
        public DateTime BroadcastTime { get; set; }
        public string MediaType { get; set; }
    }
}
