/*
 * Builds text identifiers and dumps for sync data by reflecting over runtime types.
 * GetConcatenatedId keys an entity by its id-like property values, and Dump groups sync actions by
 * entity type and action type into CSV blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    public static class TalveniaDataEntitiesExtensions
    {
        /// <summary>
        /// Public properties whose lowercased name ends in "id" supply the values, joined by "|"
        /// with the runtime type name appended; for example, OrderId=5 and LineId=2 on OrderLine
        /// give "5|2|OrderLine".
        /// </summary>
        public static string GetConcatenatedId(this TalveniaDataObject dataObject)
        {
            Type objectType = dataObject.GetType();

            var concatenatedId = objectType.GetProperties()
                .Where(d => d.Name.ToLower().EndsWith("id"))
                .Select(pt => pt.GetValue(dataObject, null).ToString());

            // Aggregate without a seed throws on an empty sequence, so a type with no id
            // properties returns only its name.
            if (concatenatedId.Any())
                return concatenatedId.Aggregate((a, b) => a + "|" + b) + "|" + objectType.Name;

            return objectType.Name;
        }

        public static string Dump(this IEnumerable<SyncAction> syncActions)
        {
            var sb = new StringBuilder();

            foreach (var type in syncActions.Select(t => t.Entity.GetType()).Distinct())
            {
                Type actionTyep = type;

                var list = syncActions.Where(t => t.Entity.GetType() == actionTyep).ToList();

                // Action types come from all actions, not just this entity type's, so a heading
                // can be followed by an empty CSV block.
                foreach (var actionType in syncActions.Select(t => t.Type).Distinct())
                {
                    sb.Append(type.Name);
                    sb.Append(" - ");
                    sb.Append(actionType);
                    sb.Append(Environment.NewLine);

                    var syncActionType = actionType;
                    sb.Append(list.Where(t => t.Type == syncActionType).Select(s => s.Entity).ToCsv<TalveniaDataObject>());
                    sb.Append(Environment.NewLine);
                }
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }
    }
}
