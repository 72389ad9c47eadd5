using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Talvenia.Entities;

namespace Talvenia.MIS.Queries
{
    /// <summary>
    /// Provides exam season information from SYMETRO.
    /// </summary>
    public class GetDefaultAndFutureExamSeasonsQuery : IDefineASIMSQuery<IList<MISExamSeason>>
    {
        /// <summary>
        /// Returns an IList of MISExamSeason objects containing information about future and default season information.
        /// </summary>
        /// <returns>An IList of MISExamSeason object containing information about current and default sesaons.</returns>
        public IList<MISExamSeason> Execute()
        {
            var xDoc = new XmlDocument();
            var res = SymetroGateway.DataInterface.GetAllExamSeasonsXML();

            // A null or empty response returns an empty list; LoadXml would throw on it.
            if (string.IsNullOrEmpty(res))
            {
                return new List<MISExamSeason>();
            }

            xDoc.LoadXml(res);

            // A season is kept if it is open ("O") and ends after today, or if it is the default
            // ("T") whatever its status or dates. A missing element or an unparsable date or ID
            // throws here at ToList, failing the whole query.
            IEnumerable<MISExamSeason> seasons =
                xDoc.ToXDocument()
                    .Element("ExamSeasons")
                    .Elements("ExamSeason")
                    .Where(
                        e =>
                        (e.Element("SeasonStatus").Value == "O" &&
                         DateTime.Parse(e.Element("SeasonEnd").Value) > DateTime.Now.Date) ||
                        e.Element("DefaultSeason").Value == "T")
                    .Select(es => new MISExamSeason
                    {
                        SeasonID = int.Parse(es.Element("SeasonID").Value),
                        SeasonName = es.Element("SeasonName").Value,
                        DefaultSeason = bool.Parse(es.Element("DefaultSeason").Value == "T" ? "true" : "false"),
                        SeasonCandidateGroupID = es.Element("SeasonCandidateGroup").Value
                    });
            // ToList forces evaluation now, so DateTime.Now is read once for this call and parse
            // errors surface inside Execute.
            return seasons.ToList();
        }
    }
}
