using Quest.DataCompare.PL;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.GeneralUI.Progress;
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Threading;
using System.Windows.Forms;

namespace DataCompareAndSync.Plugin
{
    /// <summary>
    /// <para>Engine library with public methods for executing Toad for Oracle and Toad for SQL Server's
    /// Data Compare operations within External Programs.</para>
    /// <para>As with Data Prism, this library is COM-visible.  As a result, the design of the API is
    /// somewhat limited by COM paradigms.  Refactoring to a nice/friendly .NET API is not a current
    /// goal.</para>
    /// </summary>
    public class DataCompareEngine : CriticalFinalizerObject, IDisposable
    {
        private Parameters m_LinkParameters;
        private Thread m_refreshThread;

        /// <summary>
        /// Sets up and performs the metadata refresh.
        /// </summary>
        /// <param name="dcpFilepath">The full path to the manually-built data compare project file.</param>
        public DataCompareEngine(string dcpFilepath)
        {
            // When the application data folder cannot be set, falls back to a fixed temp folder so
            // the logger and temp files below still have a location.
            try
            {
                Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);
            }
            catch
            {
                Options.SetUserFolderByApp(@"c:\temp\");
            }

            ParametersEventArgs parametersEventArgs = new ParametersEventArgs();
            parametersEventArgs.HandlerConnect = NewConnect;
            parametersEventArgs.HandlerManager = GetNewPlRoot;
            parametersEventArgs.PrintCoreLink = new PrintCore();
            parametersEventArgs.UsedBy = WhoUseIt.Environment;

            // The log file is placed in whichever user folder was set above.
            Settings.ExternalLogger = new Logger("DataCompareAndSync", Options.UserFolder, "DataCompareAndSync.log"); 

            m_LinkParameters = new Parameters(this, parametersEventArgs, null);

            DataCompareProject project = new DataCompareProject(parametersEventArgs.HandlerManager, parametersEventArgs.HandlerConnect);
            // A project that fails to load is reported but not rethrown, so Project stays unset:
            // Refresh then does nothing and GenerateReport returns null.
            try
            {                
                project.Load(dcpFilepath);
                // Marks the freshly loaded project as unmodified.
                m_LinkParameters.IsProjectModified = false;
                m_LinkParameters.Project = project;
            }
            catch (Exception ex)
            {
                DataComparePanel.HandleException(null, ex);
            }
        }

        /// <summary>
        /// Perform a total refresh
        /// </summary>
        public void Refresh()
        {
            if (m_LinkParameters != null && m_LinkParameters.Project != null)
            {
                FillResultGridExArgs e = new FillResultGridExArgs();
                // The same cancellable progress object is kept on the parameters and passed to the
                // worker, so both refer to one progress instance.
                e.Progress = m_LinkParameters.ProgressInDialog =  new ProgressWCancel();
                e.Project = m_LinkParameters.Project;
                e.Result = true;

                m_refreshThread = new Thread(TotalRefresh);
                m_refreshThread.Start(e);
                // The caller blocks until the refresh ends, so CancelRefresh has to be called from
                // another thread while Refresh is running.
                m_refreshThread.Join();

                // Cleared after the join so CancelRefresh does nothing once the refresh is over.
                m_refreshThread = null;
            }
        }

        /// <summary>
        /// Perform the refresh on a thread.
        /// </summary>
        /// <param name="state"></param>
        private void TotalRefresh(object state)
        {
            FillResultGridExArgs e = (FillResultGridExArgs)state;
            try
            {
                // Raising the state change before the work starts lets listeners see that
                // processing is on.
                m_LinkParameters.State.Processing = true;
                m_LinkParameters.RaiseRefreshStates();
                m_LinkParameters.WizardLogics.CheckConnections(e.Project);

                RefreshRootNodeArgs refreshArgs = new RefreshRootNodeArgs();
                refreshArgs.Progress = e.Progress;
                refreshArgs.Project = e.Project;
                refreshArgs.Result = true;
                m_LinkParameters.WizardLogics.RefreshRootNode(refreshArgs);
                m_LinkParameters.WizardLogics.RefreshTableList(m_LinkParameters, e.Project);
                m_LinkParameters.WizardLogics.FillResultGrid(null, e, m_LinkParameters, null);
                
            }
            catch (ThreadAbortException)
            {
                // Marks the run as failed before the abort is rethrown; an abort is raised again
                // at the end of the catch block in any case.
                if (e != null)
                {
                    e.Result = false;
                }
                throw;
            }
            catch (Exception ex)
            {
                if (e != null)
                {
                    e.Result = false;
                }
                // Cancellation through the progress object shows up as a thread abort and is not
                // reported as an error.
                if (!Settings.IsThreadAbortException(ex, typeof(ProgressWCancel)))
                {                    
                    DataComparePanel.HandleException(null, ex);
                }                               
            }
            finally
            {
                // Always clears the processing flag and closes both connections, even after a
                // failure or cancel, so no server connection stays open.
                m_LinkParameters.State.Processing = false;
                m_LinkParameters.RaiseRefreshStates();

                if (m_LinkParameters.Project.SourceServer != null)
                {
                    m_LinkParameters.Project.SourceServer.Connection.Disconnect();
                }
                if (m_LinkParameters.Project.TargetServer != null)
                {
                    m_LinkParameters.Project.TargetServer.Connection.Disconnect();
                }
            }
        }

        /// <summary>
        /// Cancels the refresh.
        /// </summary>
        public void CancelRefresh()
        {
            if (m_refreshThread == null)
            {
                return;
            }
            // Thread.Abort raises ThreadAbortException in the worker, which is handled in
            // TotalRefresh.
            m_refreshThread.Abort();
        }

        /// <summary>
        /// Generates the DevExpress xtrareport report for the provided results grid.
        /// </summary>
        /// <returns>A populated XtraReport.</returns>
        public DevExpress.XtraReports.UI.XtraReport GenerateReport()
        {
            // Returns null when no results exist yet or when filling the report fails.
            if (m_LinkParameters.Project?.ResultsList != null)
            {
                PrintReport printReport = new PrintReport();
                try
                {
                    // Copies the results into a typed list because FillReport takes a List of
                    // WizardResults.
                    List<WizardResults> resultsList = new List<WizardResults>();
                    foreach (WizardResults results in m_LinkParameters.Project.ResultsList)
                    {
                        resultsList.Add(results);
                    }
                    printReport.FillReport(resultsList, m_LinkParameters.Project.SourceServer, m_LinkParameters.Project.TargetServer);
                }
                catch (Exception ex)
                {
                    Quest.DataCompare.UI.DataComparePanel.HandleException(null, ex);
                    return null;
                }
                return printReport;
            }
            return null;
        }


        /// <summary>
        /// Create a nrew TOAD style connection
        /// </summary>
        /// <returns></returns>
        private ConnectParams NewConnect()
        {
            return new ConnectParams();
        }

        /// <summary>
        /// Create a new platform abstraction class
        /// </summary>
        /// <returns></returns>
        private TAPLRoot GetNewPlRoot()
        {
            return Factory.Instance().CreatePLRoot();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // The finalizer is suppressed after explicit cleanup so the temp folders are not
            // deleted a second time from the finalizer.
            clearResources();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        ~DataCompareEngine()
        {
            clearResources();
        }

        /// <summary>
        /// Does the work to clear resources, whether from an explicit disposal
        /// or from GC.
        /// </summary>
        private void clearResources()
        {
            try
            {
                // A null m_LinkParameters throws here and is swallowed, which skips all cleanup.
                DataCompareProject project = m_LinkParameters.Project;
                if (project != null && project.ResultsList != null)
                {
                    // The session folder is named by the temp folder path followed by the session
                    // ID, with no separator added here.
                    DataKeeper.DeleteTemporaryFolder(Options.Instance.TempFolder + project.SessionID.ToString());
                }
                // Then removes the shared temp folder itself; the true flag keeps it while another
                // session's folder is left in it.
                DataKeeper.DeleteTemporaryFolder(Options.Instance.TempFolder, true);
            }
            catch
            {
                //Swallow so as not to explode the finalizer thread.
            }
        }
    }
}
