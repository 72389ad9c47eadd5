/*
 * Event handlers and text setup for the reporting settings form. One method fills the introduction
 * panes with the wording shown while online reporting is on, and two checkbox handlers select
 * every behaviour or achievement type when their "all" box is ticked. Two click handlers open
 * external pages. The information handler asks a security web service for an integration token,
 * deserializes it and builds an address from it. mUV, shared with the rest of the partial class,
 * supplies the serializer, the service and the credentials.
 */
using System;
using System.Windows.Forms;
using System.Linq;


using System.Diagnostics;

using Talvenia;
using Talvenia.Entities;
using LorleNo;


namespace LorleNo.Screens.ReportingToParents
{
	public partial class FrmReportingSettings : System.Windows.Forms.Form
	{
        /// <summary>
        /// Sets both pane headers, the body text and the toggle caption together, so the button
        /// offers switching off.
        /// </summary>
        void SetIntroductionTextForOnState()
        {
            introductionPage.Text = "Online Reporting";
            rightPaneMainHeaderText.Text = "Switch OFF Online Reporting";

            rightPaneConvincer.Text =
                $"The Online Reporting system is currently switched on." + Environment.NewLine + Environment.NewLine +
                $"If you wish to just switch off some parts of the Online Reporting system, please click on the relevant tabs on this screen." + Environment.NewLine + Environment.NewLine +
                $"To switch off ALL the Online Reporting features, click the button below.";
            
            ToggleOnlineReporting.Text = "Switch OFF Online Reporting";

            leftPaneHeaderText.Text = "Improve Parental Engagement";
            leftPaneIntroduction.Text =
                $"{"The new Online Reporting solution from Talvenia enables you to quickly and easily share selected information from SYMETRO with parents, staff and students online."}{Environment.NewLine}{Environment.NewLine}" +
                $"{"You can choose to make details about attendance, behaviour, achievements and timetables available. There’s a simple data checking sheet and the ability for parents to find out if their children are eligible for Pupil Premium funding."}{Environment.NewLine}{Environment.NewLine}" +
                $"{"Parents, staff and students can securely log on to view the information you decide to share via the School Gateway website and the free School Gateway ‘app’ for smartphones and tablet computers."}{Environment.NewLine}{Environment.NewLine}" +
                $"{"For more information, please visit www.vendor.example or call 01632 960000."}";

        }

        private void enableOLRLHSFinalPara_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Starts a fixed information page in a named browser executable rather than the system
            // default.
            Process.Start("IExplore.exe", "http://vendor.example/about-us/reporting");
        }


        private void behaviourImportAllBehaviours_CheckedChanged(object sender, EventArgs e)
        {
            // Only ticking triggers selection; unticking leaves the individual type choices as
            // they are.
            if (behaviourImportAllBehaviours.Checked)
            {
                SelectAllBehaviourTypes();
            }
        }

        private void achievementImportAllAchievements_CheckedChanged(object sender, EventArgs e)
        {
            // As with behaviours, clearing this box deselects nothing.
            if (achievementImportAllAchievements.Checked)
            {
                SelectAllAchievementTypes();
            }
        }

        private void assessmentNotificationsGradeStudents_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void assessmentNotificationsGradeParents_CheckedChanged(object sender, EventArgs e)
        {

        }

		private void reportsInformation_Click(object sender, System.EventArgs e)
		{
            // The service returns the token serialized; the as-cast yields null if the result is
            // not an IntegrationToken.
            var sit = mUV.SCSerialization.Deserialize(
                mUV.wsSystemSecurity.GetSimpleIntegrationToken(mUV.objCredentials, "Online Reporting")) as IntegrationToken;

            if (sit == null)
            {
                throw new ApplicationException("An error occurred Deserializing the 'GetSimpleIntegrationToken' response.");
            }
         
            // sit.Url acts as a format pattern, with {0} receiving UserId and {1} receiving Token,
            // and the result is started as a shell process.
            Process.Start(string.Format(sit.Url, sit.UserId, sit.Token));
		}
	}
}
