/*
 * Fetches the MIS room list as XML and turns each Room element found under a Rooms element into a
 * TimetableRoom, returning the rooms as a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.SyncGateway;
using Talvenia.MIS.ExtensionMethods;
using Talvenia;

namespace Talvenia.MIS.Queries
{
    /// <summary>
    /// Gets the timetable room.
    /// </summary>
    public class GetTimetableRoomQuery : IDefineASIMSQuery<IList<SyncGateway.TimetableRoom>>
    {
        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>The query's results.</returns>
        public IList<SyncGateway.TimetableRoom> Execute()
        {
            string xml = SymetroGateway.DataInterface.GetTimetableRooms();
            // Descendants is applied at both levels, so Room elements at any depth below any Rooms
            // element are taken. Every room is marked active whatever the XML says, and ToList
            // builds the list here instead of leaving a lazy query.
            return xml.ToXDocument().Descendants("Rooms").Descendants("Room").Select(item =>
            new SyncGateway.TimetableRoom()
            {
                MisID = item.ToNonNullString("RoomID"),
                Code = item.ToNonNullString("RoomCode"),
                Description = item.ToNonNullString("RoomName"),
                IsActive = true
            }).ToList();
        }
    }
}
