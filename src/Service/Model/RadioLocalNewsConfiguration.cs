/*
 * Wraps a settable list of ChannelAndNews entries, which is null until assigned.
 */
using System.Collections.Generic;

namespace EVVEVAN.Redesign.PsdbService.Service.Model
{
    public class RadioLocalNewsConfiguration
    {
        public List<ChannelAndNews> ChannelsAndNews { get; set; }
    }
}
