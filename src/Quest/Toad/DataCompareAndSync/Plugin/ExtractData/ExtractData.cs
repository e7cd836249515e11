/*
 * Generates a data script for a list of database objects on a background thread and reports the
 * result through a list the caller supplies. The constructor turns its flags into synchronization
 * options. GetExtractData starts the worker. DoGetExtractData builds a compare project whose
 * source and target share one connection, reads the source rows, marks them all and writes the
 * script into the given stream. A host polls Processing and FinishedSteps while the worker runs,
 * and Cancel aborts the worker and waits for it to end.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data.Common;
using System.IO;
using System.Threading;

using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI;
using Quest.Toad.Plugin;

#endregion

namespace Quest.Toad.DataCompareAndSync.Plugin.ExtractData
{
    public class ExtractData : IBackgroundTaskExtended
    {
        /// <summary>
        /// Volatile because the worker clears it in its finally block while other threads read it
        /// through Processing. It starts true in the constructor, so the task reads as busy even
        /// before the thread is started.
        /// </summary>
        private volatile bool m_processing;
        private Thread m_ExtractDataThread;
        private string m_ScriptText = string.Empty;
        private List<DatabaseObject> m_objectList = new List<DatabaseObject>();
        private Quest.DataCompare.PL.DataCompareOptions.SynchOptions m_synchOptions = new Quest.DataCompare.PL.DataCompareOptions.SynchOptions();
        private int m_progressCurrentStep;
        private object m_sender;

        private Quest.DataCompare.PL.ConnectParams m_connectParams;
        /// <summary>
        /// The stream, its encoding and the byte count are used only as arguments to
        /// GenerateScript, which writes the script into this stream.
        /// </summary>
        private Stream m_stream;
        private System.Text.Encoding m_streamEncoding;
        private int m_bytesToLoad;
        /// <summary>
        /// -1 means no row limit. Any other value caps the extraction and is also passed to
        /// FillResultGrid.
        /// </summary>
        private int m_rowLimit;

        public ExtractData(
            Quest.DataCompare.PL.ConnectParams conpar,
            List<DatabaseObject> ObjectList,
            Stream stream,
            System.Text.Encoding streamEncoding,
            bool UseTransaction,
            int RowsInTransaction,
            int LimitRows,
            bool scriptIdentity,
            bool schemaQualify,
            bool scriptUseDatabase,
            bool scriptHeader,
            bool disableTriggers,
            bool disableConstraints,
            int bytesToLoad)
        {
            m_connectParams = conpar;
            m_objectList = ObjectList;
            m_stream = stream;
            m_streamEncoding = streamEncoding;
            m_bytesToLoad = bytesToLoad;

            // Identity columns are ignored only when scriptIdentity is false. When it is true, the
            // option keeps the default from SynchOptions.
            if( ! scriptIdentity) m_synchOptions.IgnoreIdentity = true;
            m_synchOptions.SchemaQualify = schemaQualify;
            m_synchOptions.ScriptUseDatabase = scriptUseDatabase;
            m_synchOptions.ScriptHeader = scriptHeader;
            m_synchOptions.DisableTriggers = disableTriggers;
            m_synchOptions.DropCreatePrimaryKeysIndexesUniqueConstraints = disableConstraints;

            // Without UseTransaction the transaction type keeps its default. With it, -1 rows
            // means one transaction for the whole script. Any other count, for example 500,
            // selects NStatement with NStatements set to 500.
            if( UseTransaction)
            {
                if( RowsInTransaction != -1)
                {
                    m_synchOptions.TransactionType =
                        Quest.DataCompare.PL.DataCompareOptions.TranType.NStatement;
                    m_synchOptions.NStatements = RowsInTransaction;
                }
                else
                {
                    m_synchOptions.TransactionType =
                        Quest.DataCompare.PL.DataCompareOptions.TranType.SingleTransaction;
                }
            }

            m_rowLimit = LimitRows;
            // For example, LimitRows 1000 switches the extraction type to LimitRows with
            // ExtractionNumber 1000. A value of -1 leaves the extraction type at its default.
            if (m_rowLimit != -1)
            {
                m_synchOptions.ExtractionType = Quest.DataCompare.PL.DataCompareOptions.RowsScriptType.LimitRows;
                m_synchOptions.ExtractionNumber = m_rowLimit;
            }

            m_processing = true;
        }

        /// <summary>
        /// Starts thread to get extract data
        /// </summary>
        /// <param name="outParams">Result list of parameters.</param>
        public void GetExtractData(List<object> outParams)
        {
            // Retrieve in separate thread
            m_ExtractDataThread = new Thread(
                new ParameterizedThreadStart(DoGetExtractData));
            // A background thread does not keep the process alive if the host exits while
            // extraction is still running.
            m_ExtractDataThread.IsBackground = true;
            m_ExtractDataThread.Start(outParams);
        }

        private ConnectParams NewConnect()
        {
            return new ConnectParams();
        }

        private void DoGetExtractData(object obj)
        {
            // A null argument gets a private list, so the worker still runs but no caller sees its
            // results. On success, index 0 (error message) and index 1 (exception) are both null,
            // and indexes 2 and 3 hold the load position and the statement count.
            List<object> retParams = (obj == null) ? new List<object>() : (List<object>)obj;

            try
            {
                m_progressCurrentStep = 0;
                // Needs a non-empty object list. With an empty list the indexing throws, and the
                // generic catch reports it as [null, exception]. The first object's owner becomes
                // the current database.
                m_connectParams.CurrentDB = m_objectList[0].OwnerName;

                NewITAPLRootHandler handlerManager = new NewITAPLRootHandler(Factory.Instance().CreatePLRoot);
                NewConnectHandler handlerConnect = new NewConnectHandler(NewConnect);

                ParametersEventArgs args = new ParametersEventArgs();
                args.HandlerManager = handlerManager;
                args.HandlerConnect = handlerConnect;
                Parameters linkParameters = new Parameters(this, args, null);

                // Source and target get the same server type and the same connection options, so
                // both sides point at one database.
                DataCompareProject project
                    = new DataCompareProject(handlerManager, m_connectParams.ServerType, m_connectParams.ServerType);
                project.SourceServer.Connection.SetConnectionOptions(m_connectParams);
                project.TargetServer.Connection.SetConnectionOptions(m_connectParams);
                linkParameters.Project = project;

                Quest.DataCompare.UI.FillResultGridExArgs resArgs = new FillResultGridExArgs();
                ArrayList tableFilter = new ArrayList();

                // The server refresh is limited to the requested objects. The table list is then
                // rebuilt and the tables are paired by automatic mapping.
                project.Wrapper.RefreshServers(new Quest.DataCompare.PL.Progress.CommandProgress(), m_objectList);
                project.Wrapper.RefreshTablelist(true,true);
                project.Wrapper.AutoMapping();

                foreach (TAPairObjectWithColumns pair in project.TablesList)
                {
                    // This filter is always false, so no target rows enter the comparison and only
                    // the source rows of each mapped pair are read.
                    pair.CustomFilterTarget = "1=0";
                    pair.NeedCompare = true;
                }

                resArgs.Progress = null;
                resArgs.Project = project;
                resArgs.Result = true;
                resArgs.AfterLoadingFilename = string.Empty;
                resArgs.IsLoadingProject = false;

                // Read dataset
                m_progressCurrentStep = 1;

                // Step 1 reads the source data, capped by m_rowLimit unless it is -1.
                linkParameters.WizardLogics.FillResultGrid(this, resArgs, linkParameters, tableFilter, true, m_rowLimit);

                m_progressCurrentStep = 2;

                List<TAPairObjectWithColumns> taPairObject = new List<TAPairObjectWithColumns>();

                // Check all the rows
                foreach (TAPairObjectWithColumns pair in project.TablesList)
                {
                    // Every source row is checked so that the script covers all rows read, and
                    // each pair is collected for GenerateScript.
                    pair.DataDiff.Source.CheckAll(true);
                    taPairObject.Add(pair);
                }

                // Set the script file name
                string ResultFolder = Options.Instance.TempFolder + project.SessionID.ToString();

                // The folder name joins TempFolder and the session ID with no separator between
                // them, and the file name follows a directory separator.
                m_synchOptions.ScriptFilename = ResultFolder + Path.DirectorySeparatorChar + "ExtractData.tmp";

                // Writes the script into m_stream. The keeper it returns carries the load position
                // and statement count that go into the result list.
                ScriptKeeper keeper
                   = linkParameters.Project.Wrapper.GenerateScript(m_stream, m_streamEncoding, m_bytesToLoad, true, taPairObject, m_synchOptions, new Quest.DataCompare.PL.Progress.CommandProgress());
                DataKeeper.DeleteTemporaryFolder(Options.Instance.TempFolder + project.SessionID);
                // This second call removes the shared temporary root only when no other session's
                // folder is left in it.
                DataKeeper.DeleteTemporaryFolder(Options.Instance.TempFolder, true);

                keeper.DeleteScriptFile(false, true);

                // Notify we're done.
                retParams.Add(null);
                retParams.Add(null);
                retParams.Add(keeper.PositionToLoad);
                retParams.Add(keeper.StatementsToBeLoaded);
            }
            catch (ThreadAbortException)
            {
                // Rethrowing stops an abort from Cancel from being turned into an error result by
                // the generic catch, and the finally block still clears m_processing.
                throw;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access failures and I/O failures clear any partial results. They report the
                // localized message plus the exception text at index 0, with null at index 1.
                string errorMessage = Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("ExtractData_IOError") + Environment.NewLine + ex.Message;
                retParams.Clear();
                retParams.Add(errorMessage);
                retParams.Add(null);
            }
            catch (IOException ex)
            {
                string errorMessage = Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("ExtractData_IOError") + Environment.NewLine + ex.Message;
                retParams.Clear();
                retParams.Add(errorMessage);
                retParams.Add(null);
            }
            catch (Exception ex)
            {
                // Any other failure leaves index 0 null and puts the exception itself at index 1
                // for the caller to handle.
                retParams.Clear();
                retParams.Add(null);
                retParams.Add(ex);
            }
            finally
            {
                // Runs on success, on failure and on abort, so Processing drops to false whenever
                // the worker ends.
                m_processing = false;
            }
        }

        #region public propertys
        public Thread ExtractDataThread
        {
            get { return m_ExtractDataThread; }
            set { m_ExtractDataThread = value; }
        }

        public string ScriptText
        {
            get { return this.m_ScriptText; }
            set { this.m_ScriptText = value; }
        }
        #endregion

        #region IBackgroundTaskExtended Members

        public object Sender
        {
            get { return m_sender; }
            set { m_sender = value; }
        }

        public bool DisposeOnFinished
        {
            get { return true; }
        }

        public string Description
        {
            get { return "Generating data script"; }
        }

        public bool CanCancel
        {
            get { return true; }
        }

        public int TotalSteps
        {
            // FinishedSteps rises through 0, 1 and 2 as the worker moves through these phases.
            get { return 3; /* 0: initialize 1: read dataset 2: generate script */ }
        }

        public bool Processing
        {
            get { return m_processing; }
            set { this.m_processing = value; }
        }

        public int FinishedSteps
        {
            get { return m_progressCurrentStep; }
        }

        /// <summary>
        /// Requires GetExtractData to have started the thread. Join blocks until the abort has
        /// unwound the worker, so m_processing is cleared only after the worker has stopped.
        /// </summary>
        public void Cancel()
        {
            m_ExtractDataThread.Abort();
            m_ExtractDataThread.Join();
            m_processing = false;
        }

        public bool CanClicked
        {
            get { return false; }
        }

        public void TaskClicked()
        {
        }

        public bool Visible
        {
            get { return false; }
        }
        public string FileName
        {
            get
            {
                return String.Empty;
            }
        }
        #endregion
    }
}
