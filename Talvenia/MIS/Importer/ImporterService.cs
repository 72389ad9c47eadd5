using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.Importer.Areas;
using Talvenia.MIS.Importer.DataAccess;

namespace Talvenia.MIS.Importer
{
    /// <summary>
    /// Runs one import: signs in to the MIS, reads the members every area shares, then runs each
    /// area in turn and queues its sync actions for the UploaderService, which uploads them on its
    /// own task while the next area runs.
    /// </summary>
    public class ImporterService
    {
        private readonly IImportSession importSession;
        private readonly ILog log;
        private readonly IMisDataAccess misDataAccess;
        private readonly ITalveniaDataAccess talveniaDataAccess;

        public ImporterService(IImportSession importSession, ILog log, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess)
        {
            this.importSession = importSession;
            this.log = log;
            this.misDataAccess = misDataAccess;
            this.talveniaDataAccess = talveniaDataAccess;
        }

        /// <summary>
        /// The areas in the order they run. Members and groups come first so the server holds them
        /// before anything that refers to them.
        /// </summary>
        public IList<ImportArea> CreateAreas()
        {
            return new List<ImportArea>
            {
                new Members(importSession, misDataAccess, talveniaDataAccess, log),
                new Groups(importSession, misDataAccess, talveniaDataAccess, log),
                new AcademicYears(importSession, misDataAccess, talveniaDataAccess, log),
                new MemberContacts(importSession, misDataAccess, talveniaDataAccess, log),
                new AttendanceSummaries(importSession, misDataAccess, talveniaDataAccess, log),
                new UnexplainedAbsences(importSession, misDataAccess, talveniaDataAccess, log),
                new Achievements(importSession, misDataAccess, talveniaDataAccess, log),
                new Behaviours(importSession, misDataAccess, talveniaDataAccess, log),
                new Assessments(importSession, misDataAccess, talveniaDataAccess, log),
                new MedicalConditions(importSession, misDataAccess, talveniaDataAccess, log),
                new Timetables(importSession, misDataAccess, talveniaDataAccess, log),
                new DinnerMoney(importSession, misDataAccess, talveniaDataAccess, log),
                new FreeSchoolMeals(importSession, misDataAccess, talveniaDataAccess, log)
            };
        }

        /// <summary>
        /// Sets Success, ImportResult and, on a failure that ends the import, ImportResultException
        /// on importData. An area that fails without FailImportOnException is recorded in the
        /// session's ImportErrors (or PermissionErrors) and the import goes on.
        /// </summary>
        public void Start(ImportData importData)
        {
            // The uploader starts only after members are read. A failed sign-in or member read
            // therefore uploads nothing.
            var uploader = new UploaderService(importSession, talveniaDataAccess, log);
            Task upload = null;
            try
            {
                log.SetStatus("Signing in to SYMETRO");
                if (!misDataAccess.Initialize())
                {
                    throw new ImportFailedException("Could not sign in to SYMETRO.", null);
                }

                log.SetStatus("Reading members from SYMETRO");
                LoadMembers(importData);

                // LongRunning gives the uploader its own thread instead of holding a pool thread
                // for the whole import.
                upload = Task.Factory.StartNew(() => uploader.Start(importData), TaskCreationOptions.LongRunning);

                foreach (var area in CreateAreas())
                {
                    RunArea(area, importData);
                }

                importData.Success = true;
                importData.ImportResult = "Import completed.";
            }
            catch (OperationCanceledException)
            {
                importData.Cancelled = true;
                importData.ImportResult = "Import cancelled.";
            }
            catch (Exception ex)
            {
                importData.Success = false;
                importData.HadPermissionError = ex.IsSYMETROPermissionsError();
                importData.ImportResult = ex.Message;
                importData.ImportResultException = ex;
                log.ScLogError("Import failed", ex);
            }
            finally
            {
                // Completing the queue on every path ends the uploader's loop. Without it, the
                // Wait below would never return.
                importData.SyncActions.CompleteAdding();
                if (upload != null)
                {
                    // Null when sign-in or the member read failed. Otherwise Start returns only
                    // once the uploader has finished with the queued actions.
                    upload.Wait();
                }
            }
        }

        private void LoadMembers(ImportData importData)
        {
            var settings = importSession.ImportSettings;
            // With no import flag set, this is 0 and no member type is asked for.
            var memberTypes = (settings.ImportStudents ? MemberTypes.Students : 0)
                              | (settings.ImportStaff ? MemberTypes.Staff : 0)
                              | (settings.ImportPreadmissions ? MemberTypes.PreAdmissionStudents : 0);
            // The contact reads treat null as false. GetMembers gets the nullable setting as it
            // is.
            var excludePreviouslyAdmitted = settings.ExcludePreviouslyAdmittedAdmissionGroups ?? false;

            // The order matters. The data access builds addresses from the members and contact
            // links it last read, so both must be read before GetAddresses.
            importData.SymetroSelectedMembers = misDataAccess.GetMembers(memberTypes, settings.ExcludePreviouslyAdmittedAdmissionGroups).ToList();
            importData.StudentContactDetails = misDataAccess.GetStudentContactDetails(settings.ImportPreadmissions, excludePreviouslyAdmitted).ToList();
            importData.EmailAddresses = misDataAccess.GetEmails(settings.ImportPreadmissions, excludePreviouslyAdmitted).ToList();
            importData.TelephoneNumbers = misDataAccess.GetPhoneNumbers(settings.ImportPreadmissions, excludePreviouslyAdmitted).ToList();

            // Members holds the selected members and the contacts; a contact who is also a
            // selected member is listed once.
            var selectedIds = new HashSet<string>(importData.SymetroSelectedMembers.Select(m => m.MisID));
            // Selected members come first, so where a contact is also selected, the selected
            // member's entry is kept.
            importData.Members = importData.SymetroSelectedMembers
                .Concat(misDataAccess.GetContacts().Where(c => !selectedIds.Contains(c.MisID)))
                .ToList();
            importData.PostalAddressPersonDetails = misDataAccess.GetAddresses().PostalAddressRelationship.ToList();
        }

        private void RunArea(ImportArea area, ImportData importData)
        {
            var areaType = area.GetType();
            // ShouldExecute is read once, so the statistic and the run agree.
            var shouldExecute = area.ShouldExecute;
            log.SetStatus(area.ExecuteMessage);
            // The statistic is written even for a skipped area, with ShouldImport false.
            log.WriteImportStatistic(areaType, s =>
            {
                s.ShouldImport = shouldExecute;
                s.Start = DateTime.Now;
            });

            if (!shouldExecute)
            {
                return;
            }

            var stopwatch = Stopwatch.StartNew();
            try
            {
                // ToList runs the whole area inside the try and the timing. Lazy actions would
                // otherwise run later, on the uploader's thread.
                var actions = area.Process(importData).ToList();
                // Stopped here, so debug output and CSV writing are not timed.
                stopwatch.Stop();

                if (importSession.ImportSettings.ImportDebugOutput)
                {
                    DuplicateIdLogger.Log(actions);
                }

                if (!string.IsNullOrEmpty(SymetroToTalvenia.Current.DebugPath))
                {
                    foreach (var csv in area.SymetroDataToCsv())
                    {
                        csv.Value.ToFile(System.IO.Path.Combine(SymetroToTalvenia.Current.DebugPath, csv.Key.Name + ".csv"));
                    }
                }

                // Actions are queued only after the area has fully succeeded. A failed area queues
                // nothing.
                importData.SyncActions.AddRange(actions);
                log.WriteImportStatistic(areaType, s =>
                {
                    s.Finished = DateTime.Now;
                    s.Success = true;
                    s.ActionsToTake = string.Join(", ", actions.GroupBy(a => a.Type).OrderBy(g => g.Key).Select(g => g.Key + ": " + g.Count()));
                    // SYMETRO time is the elapsed time minus the Talvenia time, floored at zero.
                    // For example, 12 s elapsed with 5 s on Talvenia gives 7 s.
                    s.TimeTakenForSYMETROData = stopwatch.Elapsed > s.TimeTakenForTalveniaData ? stopwatch.Elapsed - s.TimeTakenForTalveniaData : TimeSpan.Zero;
                });
            }
            catch (Exception ex)
            {
                log.WriteImportStatistic(areaType, s =>
                {
                    s.Finished = DateTime.Now;
                    s.Success = false;
                });

                // Cancellation always ends the import, so Start can report it as cancelled. So
                // does a failure in an area marked FailImportOnException.
                if (ex is OperationCanceledException || area.FailImportOnException)
                {
                    throw;
                }

                // Past this point the failure is recorded and the next area runs.
                if (ex.IsSYMETROPermissionsError())
                {
                    importData.HadPermissionError = true;
                    importSession.PermissionErrors.Add(new PermissionError { Area = area.Name, Occurred = DateTime.Now, Exception = ex });
                    log.ScLogWarn(string.Format("No SYMETRO permission to read {0}: {1}", area.Name, ex.Message));
                }
                else
                {
                    importSession.ImportErrors.Add(new ImportError { Action = area.Name, Error = ex.Message });
                    log.ScLogError(string.Format("Importing {0} failed", area.Name), ex);
                }
            }
        }
    }
}
