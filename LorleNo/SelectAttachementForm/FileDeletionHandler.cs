/*
 * Collects file paths and deletes them on demand or on Dispose, asking the user through an alert
 * on the owner form to close PDF previews when a delete fails. Deleted paths are dropped from the
 * list, and any that remain are kept for a later DeleteFiles call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Talvenia.General;

namespace LorleNo.SelectAttachementForm
{
  public class FileDeletionHandler : IDisposable
  {
    private readonly List<string> files;
    private readonly System.Windows.Forms.Form owner;

    public FileDeletionHandler(System.Windows.Forms.Form form)
    {
      files = new List<string>();
      owner = form;
    }

    public void AddFile(string fileName)
    {
      // Duplicate paths are ignored, so each path is deleted at most once per pass.
      if (!files.Contains(fileName))
      {
        files.Add(fileName);
      }
    }

    /// <summary>
    /// Deletes files first time and then retries if it encounters an exception... up to 2 times.
    /// </summary>
    public bool DeleteFiles()
    {
      List<string> fileNamesToRemove = new List<string>();
      int retryCounter = 0;
      bool deleted = true;

      do
      {
        foreach (string file in files)
        {
          // Reset for each file; a failing delete sets it to false and breaks out, so after a pass
          // it is true only if every file was deleted.
          deleted = true;
          try
          {
            File.Delete(file);
            fileNamesToRemove.Add(file);
          }
          catch (Exception)
          {
            deleted = false;
            MessageBox.ShowSimpleAlertBox(owner, "Please close all PDF previews of SYMETRO reports before continuing.");
            // Each failure counts one retry, and the loop runs again while the counter is 1 or 2,
            // giving at most three passes and three alerts. Every pass starts again from the first
            // file.
            ++retryCounter;
            break;
          }
        }
      } while (!deleted && ((retryCounter > 0) && (retryCounter < 3)));

      // Removal happens after the loop because the list cannot change while it is being
      // enumerated.
      foreach (string toremove in fileNamesToRemove)
      {
        files.Remove(toremove);
      }

      return deleted;
    }

    /// <summary>
    /// We delete the files when the FileDeletionHandler is disposed.
    /// </summary>
    public void Dispose()
    {
      this.DeleteFiles();
    }
  }
}
