using System;
using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Interface representing the functionality to differentiate between two collections of <see cref="TalveniaDataObject"/> in order to determine the actions to take
    /// in order to bring a given TalveniaDataObject collection level with the second collection.
    /// </summary>
    public interface IDetermineActionsForDataObjects
    {
        /// <summary>
        /// Returns the actions that make talveNiaEntities match symetroEntities. The entityType
        /// argument selects any handling specific to that type, since the lists are typed only as
        /// TalveniaDataObject.
        /// </summary>
        IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType);
    }
}
