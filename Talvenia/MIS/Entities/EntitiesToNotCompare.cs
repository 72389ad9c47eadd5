/*
 * Pairs a data object with a flag recording whether its failure came from permissions or a crash;
 * both properties stay settable afterwards.
 */
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Entities
{
    public class EntitiesToNotCompare
    {
        public EntitiesToNotCompare(TalveniaDataObject entityType, bool failureCausedByPermsOrCrash)
        {
            EntityType = entityType;
            FailureCausedByPermsOrCrash = failureCausedByPermsOrCrash;
        }

        public TalveniaDataObject EntityType { get; set; }

        public bool FailureCausedByPermsOrCrash { get; set; }
    }
}
