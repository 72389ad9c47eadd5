/*
 * Writes error-audit entries for sync actions that share a concatenated id with another action of
 * the same entity type. Actions are grouped first by the entity's runtime type, then by
 * `GetConcatenatedId()`. For each type with duplicates, one heading line is logged, then one line
 * per duplicated id using the first entity in that group. Any exception is caught and logged, so a
 * logging failure never stops the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.General;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    public class DuplicateIdLogger
    {
        public static void Log(IEnumerable<SyncAction> actions)
        {
            // Every failure inside the grouping, including a null entity, ends up in the catch
            // below, so duplicates already logged for earlier types stay logged.
            try
            {
                //Group by type
                foreach (var entities in actions.GroupBy(f => f.Entity.GetType()))
                {
                    //Get duplicates
                    var duplicates = entities
                        .GroupBy(f => f.Entity.GetConcatenatedId())
                        .Where(c => c.Count() > 1)
                        .Select(s => new { s.Key, s.First().Entity })
                        .ToList();

                    //Log if duplicates exists
                    if (duplicates.Any())
                    {
                        // One heading per entity type that has duplicates, for example one line
                        // for all duplicated Member ids.
                        ErrorHandling.WriteErrorAudit(true, string.Format("Duplicate Concatenated Ids found when importing: {0}", entities.Key.Name));

                        foreach (var duplicate in duplicates)
                        {
                            // Logs each duplicated id once, not once per copy; three actions with
                            // id "A1" give a single line.
                            ErrorHandling.WriteErrorAudit(true, string.Format(" --- Concatenated Id: {0} (Description: {1})", duplicate.Key, GetObjectDescription(duplicate.Entity)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.WriteErrorAudit(true, string.Format("An error occured while logging duplicates: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Chooses a readable description by testing the entity's type in turn: Group,
        /// GroupMembership, then Member.
        /// </summary>
        private static string GetObjectDescription(TalveniaDataObject dataObject)
        {
            //Groups
            var group = dataObject as Group;
            if (group != null)
            {
                return group.GroupName;
            }

            //Group membership
            var groupMembership = dataObject as GroupMembership;
            if (groupMembership != null)
            {
                // Group memberships get an empty description, so their log line shows only the id.
                return string.Empty;
            }

            //Members
            var member = dataObject as Member;
            if (member != null)
            {
                return string.Format("{0} {1} ({2})", member.Forename, member.Surname, member.Form);
            }

            // Other types give null, which `string.Format` writes as an empty description.
            return null;
        }
    }
}
