using System;
using EVVEVAN.Redesign.PsdbService.Service;
using EVVEVAN.Redesign.PsdbService.Service.Contract;

namespace EVVEVAN.Redesign.PsdbService.Example
{
    /// <summary>
    /// Prints title and slug of the published program cards of the series named on the command line.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            IPsdbRepository repository = new PsdbRepository();
            foreach (var programCard in repository.GetProgramCardByBundleSlug(args[0], 10, null))
                Console.WriteLine("{0}\t{1}", programCard.Title, programCard.Slug);
        }
    }
}
