/*
 * Works out the end date for a timetable read. It fetches calendar days from the gateway as XML
 * and keeps those from today onward whose TimetableStatus is "F". It then sorts them by date and
 * picks a cutoff based on the configured day count.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.Queries;

namespace Talvenia.MIS
{
    public class GetEndDateForTimetableReadQuery : IDefineASIMSQuery<DateTime>
    {
        private readonly int timetableDaysToInclude;

        public GetEndDateForTimetableReadQuery(int timetableDaysToInclude)
        {
            this.timetableDaysToInclude = timetableDaysToInclude;
        }

        public DateTime Execute()
        {
            var days = (from item in SymetroGateway.DataInterface.GetDays().ToXDocument().Descendants("CalendarDays").Descendants("CalendarDay")
                        select new
                        {
                            CalendarDate = item.ToDateTime("CalendarDate"),
                            TimetableStatus = item.ToNonNullString("TimetableStatus")
                        }).Where(a => a.CalendarDate >= DateTime.Now.Date && a.TimetableStatus == "F").Distinct().
                        OrderBy(x => x.CalendarDate).ToList();

            // With N = timetableDaysToInclude, more than N qualifying days returns the day at
            // index N, so N = 5 with eight days gives the sixth day. With three days the last one
            // is returned, and with none the result falls back to today.
            return days.Count > timetableDaysToInclude ? days.ElementAt(timetableDaysToInclude).CalendarDate : days.Count <= 0 ? DateTime.Today : days.Last().CalendarDate;
        }
    }
}
