/*
 * Holds the timings and outcome of importing one area, labelled at construction from an ImportArea
 * type.
 */
using System;
using Talvenia.MIS.Importer.Areas;

namespace Talvenia.MIS.Importer
{
    /// <summary>
    /// Hold the result of an import into a Talvenia MIS
    /// </summary>
    public class ImportAreaStatistics
    {
        public string ImportArea { get; set; }
        /// <summary>
        /// Start and Finished stay null until set. Success and ShouldImport default to false.
        /// </summary>
        public DateTime? Start { get; set; }
        public DateTime? Finished { get; set; }
        public TimeSpan TimeTakenForSYMETROData { get; set; }
        public TimeSpan TimeTakenForTalveniaData { get; set; }
        public string ActionsToTake { get; set; }
        public bool Success { get; set; }

        public bool ShouldImport {get; set; }

        /// <summary>
        /// Only ImportArea or a type derived from it is accepted. Any other type throws
        /// ArgumentException before any property is set.
        /// </summary>
        public ImportAreaStatistics(Type type)
        {
            if (!typeof(ImportArea).IsAssignableFrom(type))
            {
                throw new ArgumentException(String.Format("Type {0} is not an ImportArea", 
                    type.FullName), "type");
            }

            // Type.Name gives the short class name without its namespace.
            ImportArea = type.Name;
            TimeTakenForSYMETROData = TimeSpan.Zero;
            TimeTakenForTalveniaData = TimeSpan.Zero;
            ActionsToTake = string.Empty;
        }
    }
}
