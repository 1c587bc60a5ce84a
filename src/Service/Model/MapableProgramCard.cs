/*
 * Extends the library ProgramCard with one extra settable Kind string.
 */
namespace EVVEVAN.Redesign.PsdbService.Service.Model
{
    public class MapableProgramCard : EVVEVAN.Common.LinqToMU.Models.ProgramCard
    {
        public string Kind { get; set; }
    }
}
