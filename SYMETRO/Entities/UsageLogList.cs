/*
 * Turns a two-table data set into an upload payload: the first row of the first table supplies the
 * DfENumber, endpoint and postcode, and each row of the second table becomes one usage record,
 * kept in row order.
 */
using System;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
    internal class UsageLogList
    {
        public string DfENumber { get; set; }
        public string ServiceUri { get; set; }
        public string PostCode { get; set; }
        public List<UsageLog> UsageData { get; set; }

        public UsageLogList(System.Data.DataSet data)
        {
            UsageData = new List<UsageLog>();
            DfENumber = (data.Tables[0].Rows[0]["dfe_number"]).ToString();
            // The endpoint is the stored service address with each "Entitlement" replaced by
            // "UsageData".
            ServiceUri = (data.Tables[0].Rows[0]["license_service_uri"]).ToString().Replace("Entitlement", "UsageData");
            PostCode = (data.Tables[0].Rows[0]["postcode"]).ToString();
            foreach (System.Data.DataRow r in data.Tables[1].Rows)
            {
                UsageLog ud = new UsageLog();
                // int.Parse throws on an empty or non-numeric value, so one bad row aborts the
                // whole list.
                ud.Id = int.Parse(r["id"].ToString());
                ud.DateTime = DateTime.Parse(r["date_time"].ToString());
                ud.ActivityType = r["activity_type"].ToString();
                ud.ActivityName = r["activity_name"].ToString();
                ud.UserId = int.Parse(r["user_id"].ToString());
                ud.UserRoleCode = int.Parse(r["user_role_code"].ToString());
                ud.AppName = r["app_name"].ToString();
                ud.AppVersion = r["app_version"].ToString();
                ud.CommandSize = r["command_size"].ToString();
                ud.ExecutionDuration = r["execution_duration"].ToString();
                UsageData.Add(ud);
            }
        }
    }
}
