/*
 * Starts a background data-validation worker against the sync gateway and logs its progress and
 * outcome. RunSampler checks the gateway URL first, then builds a DataSamplerWorker from the
 * user's session credentials, SYMETRO credentials and the caller's signature, attaches the two
 * static handlers and starts it; the handlers only write to the log.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Talvenia.General;
using Talvenia.MIS;
using Talvenia.MIS.SyncGateway;
using Talvenia.SYMETROLinking;

namespace LorleNo.Processes.DataSampler
{
  /// <summary>
  /// A data sampler handler to mimic development plus2 method of validating data in terms of using background worker and callbacks.
  /// </summary>
  public class Handler
  {
    /// <summary>
    /// Replaced on every RunSampler call that passes the URL check, and left unchanged when the
    /// check fails.
    /// </summary>
    public DataSamplerWorker DataSamplerWorker;

    public void RunSampler(UserVariables userVariables, int signature)
    {
      if (!frmManageImportsFG.CheckGatewayUrlSsl()) 
      {
        ErrorHandling.fWriteErrorLog("Synchronisation URL is invalid", null);
        return;
      }

      DataSamplerWorker = new DataSamplerWorker(
        SystemRes.SyncGatewayUrl,
        userVariables.DisableKeepAlives,
        FileSharing.SYMETROPath,
        new Credentials
          {
            Username = userVariables.Credential.UserName,
            MemorableData = userVariables.Credential.MemorableData,
            SessionID = userVariables.Credential.SessionID
          },
        userVariables.SYMETROCredentials,
        signature
        )
                        {
                          // Progress reporting is switched on so the ProgressChanged handler below
                          // receives the worker's status updates.
                          WorkerReportsProgress = true
                        };
      // Both handlers are attached before RunWorkerAsync, so no event the worker raises is missed.
      DataSamplerWorker.ProgressChanged += DataSamplerWorker_ProgressChanged;
      DataSamplerWorker.RunWorkerCompleted += DataSamplerWorker_RunWorkerCompleted;

      DataSamplerWorker.RunWorkerAsync();

      ErrorHandling.fWriteInfoLog("Data validation initiated");
    }

    private static void DataSamplerWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // e.UserState is whatever object the worker passed with its report, formatted here as text.
      ErrorHandling.fWriteInfoLog(string.Format("Data validation status: {0}", e.UserState));
    }

    private static void DataSamplerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // A null Error covers both a normal finish and a cancellation, so both are logged as
      // completed.
      if (null == e.Error)
      {
        ErrorHandling.fWriteInfoLog("Data validation completed");
      }
      else
      {
        ErrorHandling.fWriteErrorLog(
          "Unexpected exception was thrown (SYMETRO data validation). " + Environment.NewLine +
          "Message: " + e.Error.Message + Environment.NewLine +
          "Exception type: " + e.Error.GetType().FullName + Environment.NewLine +
          "Stack trace: " + e.Error.StackTrace, null);
      }
    }
  }
}
