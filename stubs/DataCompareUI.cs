// Stand-in for the data compare engine's UI layer (the maker's library): the compare view and
// its logic, with only the members the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.GeneralUI.Progress;

namespace Quest.DataCompare.UI.GeneralUI
{
    public enum WhoUseIt { OptionShowed, Environment }
    public enum OptionsType { DB2Options, GeneralOptions, OracleOptions, SqlScriptsOPtions }
    public enum UsedBy { Plugin }

    public class OptionsEventArgs : EventArgs
    {
        public WhoUseIt UsedBy { get; set; }
        public OptionsType TypeOptions { get; set; }
        public bool NeedRefresh { get; set; }
    }
}

namespace Quest.DataCompare.UI.GeneralUI.Progress
{
    public class ProgressWCancel : CommandProgress
    {
    }
}

namespace Quest.DataCompare.UI.EventArgsDescendants
{
    public class RefreshRootNodeArgs : EventArgs
    {
        public CommandProgress Progress { get; set; }
        public DataCompareProject Project { get; set; }
        public bool Result { get; set; }
    }
}

namespace Quest.DataCompare.UI.Properties
{
    public static class Resources
    {
        public static Image Info48x48 { get { throw new NotImplementedException(); } }
        public static Image SelectTarget { get { throw new NotImplementedException(); } }
    }
}

namespace Quest.DataCompare.UI.ComparisonWizard
{
    public class FormChooseColumns : Form
    {
        public FormChooseColumns(ObjectWithColumnsPair pair, Parameters parameters, DataCompareProject project)
        {
            throw new NotImplementedException();
        }
    }
}

namespace Quest.DataCompare.UI
{
    public class PrintCore
    {
    }

    public class ParametersEventArgs : EventArgs
    {
        public NewConnectHandler HandlerConnect { get; set; }
        public NewITAPLRootHandler HandlerManager { get; set; }
        public PrintCore PrintCoreLink { get; set; }
        public WhoUseIt UsedBy { get; set; }
    }

    public class WizardEventExArgs : EventArgs
    {
    }

    public class FillResultGridExArgs : EventArgs
    {
        public CommandProgress Progress { get; set; }
        public DataCompareProject Project { get; set; }
        public bool Result { get; set; }
        public string AfterLoadingFilename { get; set; }
        public bool IsLoadingProject { get; set; }
    }

    public class ParametersState
    {
        public bool Processing { get; set; }
    }

    public class Parameters
    {
        public Parameters(object owner, ParametersEventArgs args, object parent) { throw new NotImplementedException(); }

        public DataCompareProject Project { get; set; }
        public bool IsProjectModified { get; set; }
        public ProgressWCancel ProgressInDialog { get; set; }
        public ParametersState State { get; } = new ParametersState();
        public WizardLogics WizardLogics { get; set; }
        public UIController UIController { get; set; }
        public event EventHandler<WizardEventExArgs> StateChanged;
        public void RaiseRefreshStates() { throw new NotImplementedException(); }
    }

    public class WizardLogics
    {
        public void CheckConnections(DataCompareProject project) { throw new NotImplementedException(); }
        public void RefreshRootNode(RefreshRootNodeArgs args) { throw new NotImplementedException(); }
        public void RefreshTableList(Parameters parameters, DataCompareProject project) { throw new NotImplementedException(); }
        public void FillResultGrid(object sender, FillResultGridExArgs args, Parameters parameters, ArrayList tableFilter) { throw new NotImplementedException(); }

        public void FillResultGrid(object sender, FillResultGridExArgs args, Parameters parameters, ArrayList tableFilter,
            bool a, int rowLimit)
        {
            throw new NotImplementedException();
        }
    }

    public class UIController
    {
        public void RefreshSchema(DataCompareProject project) { throw new NotImplementedException(); }
        public void RefreshObjectPairs(Parameters parameters, DataCompareProject project) { throw new NotImplementedException(); }
    }

    public static class DataComparePanel
    {
        public static void HandleException(object sender, Exception ex) { throw new NotImplementedException(); }
    }

    public class PrintReport : XtraReport
    {
        public void FillReport(List<WizardResults> results, DataCompareServer source, DataCompareServer target)
        {
            throw new NotImplementedException();
        }
    }

    public class DataCompareMain : UserControl
    {
        public DataCompareMain DataCompareIntf { get { return this; } }
        public Parameters LinkParameters { get; private set; }
        public void Init(UsedBy usedBy) { throw new NotImplementedException(); }
        public void AddControlToComparisonPage(Control control) { throw new NotImplementedException(); }

        public void SetDiffViewerCallbacks(Action recompare, DragEventHandler dragEnter, DragEventHandler dragDrop)
        {
            throw new NotImplementedException();
        }

        public void DoRefreshData(bool a, bool b, DataCompareProject project) { throw new NotImplementedException(); }
        public void PrintComparisonData(bool showPreview) { throw new NotImplementedException(); }
    }
}
