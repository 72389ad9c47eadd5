using SYMETRO.Entities;
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;

namespace SYMETRO.Processes
{
    /// <summary>
    /// Object to manage the flow for extracting and uploadng usage Data records
    /// </summary>
    public class SymetroUsageDataRequest
    {
        /// <summary>
        /// This object defines the configuration for the database to be used by this object
        /// </summary>
        private Database database;

        /// <summary>
        /// This method triggers the workflow for the processing and retrieval of usage
        /// Data and communicates with the main SYMETRO Service to load the usage data for
        /// correlcation with the license
        /// </summary>
        public void ProcessAndUploadUsageData()
        {
            SqlConnectionIsolation currentIsolationLevel;

            currentIsolationLevel = Cache.SqlConnectionIsolationLevel;
            // Reads run with ReadUncommitted so the extract does not wait on locks; the previous
            // level is put back at the end.
            Cache.SqlConnectionIsolationLevel = SqlConnectionIsolation.ReadUncommitted;
            try
            {
                // GET THE USAGE DATA
                UsageLogList usageLogList = getUsageData();
                // The steps are nested so that the post runs only after a successful extract and
                // the delete runs only after a successful post; each failure is logged under its
                // own routine name.
                try
                {
                    // POST TO THE REMOTE API
                    postUsageDataToService(usageLogList);
                    try
                    {
                        // CLEAN UP LOCAL SYMETRO DB USAGE LOG
                        truncateUsageData(usageLogList);
                    }
                    catch (Exception ex)
                    {
                        recordException("USAGE-TRUNCATEDATA", "", ex);
                    }
                }
                catch (Exception ex)
                {
                    recordException("USAGE-POSTDATA", "", ex);
                }
            }
            catch (Exception ex)
            {
                recordException("USAGE-GETDATA", "", ex);
            }
            // This runs after every catch, but if recordException itself throws, the method exits
            // and the isolation level is not restored.
            Cache.SqlConnectionIsolationLevel = currentIsolationLevel;
        }

        /// <summary>
        /// This method is called to record/log an exception encountered during the processing
        /// </summary>
        /// <param name="routine">The name of the main routine encountering the exception</param>
        /// <param name="details">Extra details that my be helpful in debugging</param>
        /// <param name="ex">The exception being recorded</param>
        private void recordException(string routine, String details, Exception ex)
        {
            #region LOG CURRENT EXCEPTION
            // CREATE COMMAND AND POPULATE PARAMETERS
            IDbCommand command = database.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "symetro.db_pix_Log_Exception";
            command.CommandTimeout = 300;
            // Needs Cache.CurrentUser to be set, otherwise logging the exception fails too.
            command.Parameters.Add(new SqlParameter("@UserId", Cache.CurrentUser.UserID));
            command.Parameters.Add(new SqlParameter("@AppName", Cache.ApplicationName));
            command.Parameters.Add(new SqlParameter("@Routine", routine));
            command.Parameters.Add(new SqlParameter("@Details", details));
            command.Parameters.Add(new SqlParameter("@Message", ex.Message));
            // EXECUTE COMMAND ON THE DATABASE 
            database.ExecuteNoResult(command);
            #endregion
        }

        /// <summary>
        /// This method gets the Usage Data stored in the SYMETRO System along with the api endpoint parameters 
        /// </summary>
        /// <returns>The usage data object for transfer to the main symetro service's usage data endpoint</returns>
        private UsageLogList getUsageData()
        {
            // CREATE COMMAND AND POPULATE PARAMETERS
            IDbCommand command = database.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "symetro.db_pix_UsageLogExtract2023";
            command.CommandTimeout = 300;
            // EXECUTE COMMAND ON THE DATABASE 
            return new UsageLogList(database.RetrieveDataSet(command));
        }

        /// <summary>
        /// This method takes a UsageLogList object and pushes the payload to the main symetro service api endpoint for storage and usage analysis
        /// </summary>
        /// <param name="usageLogList">The payload for the api call</param>
        private void postUsageDataToService(UsageLogList usageLogList)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            using (HttpClient client = new HttpClient())
            {
                // When the header cannot be created nothing is sent and an exception is raised, so
                // the caller keeps the local records for the next run.
                if (HeaderHash.CreateHeader(client.DefaultRequestHeaders, usageLogList.DfENumber, ""))
                {
                    JsonContent content = JsonContent.Create(new { DfENumber = usageLogList.DfENumber, PostCode = usageLogList.PostCode, UsageData = usageLogList.UsageData});
                    // Blocks on the async call with Result; a transport failure surfaces as an
                    // AggregateException, which is logged as a post failure.
                    var s = client.PostAsync(usageLogList.ServiceUri, content).Result.StatusCode;
                    // Only 2xx counts as success; any other status throws so the local records are
                    // kept for the next run.
                    if ((int)s < 200 || (int)s > 299)
                        throw new HttpRequestException("Usage data upload failed with status " + s);
                }
                else
                    throw new HttpRequestException("Usage data upload request header could not be created");
            }
        }

        /// <summary>
        /// This method takes the same UsageLogList as the preceeding call and removes the items sent to SYMETRO so that they don't get re-sent later 
        /// </summary>
        /// <param name="usageLogList">The current payload that was sent to Symetro</param>
        private void truncateUsageData(UsageLogList usageLogList)
        {
            if (usageLogList.UsageData.Count == 0)
                return;
            // Deletion covers the whole id range from the lowest to the highest id sent, for
            // example ids 5, 9 and 12 give 5 to 12, so any row inside that range is deleted even
            // if it was not in the payload.
            int minId = usageLogList.UsageData.Min(ud => ud.Id);
            int maxId = usageLogList.UsageData.Max(ud => ud.Id);
            // CREATE COMMAND AND POPULATE PARAMETERS
            IDbCommand command = database.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "symetro.db_pix_UsageLogTruncate";
            // No CommandTimeout is set here, unlike the extract and exception-log commands, so the
            // default applies.
            command.Parameters.Add(new SqlParameter("@MinId", minId));
            command.Parameters.Add(new SqlParameter("@MaxID", maxId));
            // EXECUTE COMMAND ON THE DATABASE 
            database.ExecuteNoResult(command);
        }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Constructor method. The database must have been prepared and populated before this
        /// method is called. If the database is null an ArgumentNullException is thrown.
        /// </summary>
        public SymetroUsageDataRequest(Database db)
        {
            database = db;
            if (null == database)
                throw new ArgumentNullException("database");
        }
    }
}
