// Stand-in for the data compare engine's UI layer (the maker's library): options, option pages,
// the compare view and its logic, with only the members the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.CommonThings;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.GeneralUI.Base;
using Quest.DataCompare.UI.GeneralUI.Progress;
using Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid;
using Quest.Toad.Settings;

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

namespace Quest.DataCompare.UI.GeneralUI.Base
{
    public class BaseOptionPage : UserControl
    {
        public bool Changed { get; protected set; }
        public virtual void OptionsLoad() { throw new NotImplementedException(); }
        public virtual void OptionsSave() { throw new NotImplementedException(); }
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

namespace Quest.DataCompare.UI.OptionPages
{
    public class SynchOptionPage : BaseOptionPage
    {
        public SynchOptions SynchronizeOptions { get; set; }
    }

    public class OptionPageDB2 : SynchOptionPage { }
    public class OptionPageOracle : SynchOptionPage { }
    public class OptionPageMSSQL : SynchOptionPage { }

    public class GeneralPage : BaseOptionPage
    {
        public GeneralPage(OptionsEventArgs args) { throw new NotImplementedException(); }
    }
}

namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    public class PropertyGridBehaviourHolder
    {
        public virtual int PanelHeigth { get; set; }
        public virtual int RowHeaderWidth { get; set; }
    }

    public class PropertyGridRowController
    {
        public event EventHandler RestoreDefaultsClicked;
    }

    public class CompareOptionsPropertyGridRowController : PropertyGridRowController
    {
        public ComparisionOptions CompareOptions { get; set; }
        public CompareTypesOptions TypesCompareOptions { get; set; }
    }

    public class SynchOptionsPropertyGridRowController : PropertyGridRowController
    {
        public SynchOptions Options { get; set; }
        public void SetRowParameters(ServerType serverType) { throw new NotImplementedException(); }
    }

    public class OptionsPropertyGridControl : UserControl
    {
        public Point RestoreDefaultsLocation
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public T AddRowController<T>() where T : PropertyGridRowController, new() { throw new NotImplementedException(); }
    }
}

namespace Quest.DataCompare.UI.OptionPages.GeneralOptions
{
    public abstract class BaseGeneralOptionsPage : UserControl, IConfigControl
    {
        protected OptionsPropertyGridControl PropertyGrid { get; } = new OptionsPropertyGridControl();
        protected abstract PropertyGridBehaviourHolder BehaviourHolder { get; }
        public virtual string Caption { get; set; }
        public virtual void SaveConfig() { throw new NotImplementedException(); }
        public virtual bool InvokeContextHelp() { throw new NotImplementedException(); }
        public string GetToolTip(Control control) { throw new NotImplementedException(); }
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
    public class Options
    {
        public static string UserFolder { get; private set; }
        public static Options Instance { get { throw new NotImplementedException(); } }
        public static string HelpFileName { get { throw new NotImplementedException(); } }
        public static void SetUserFolderByApp(string folder) { throw new NotImplementedException(); }
        public static void Cancel() { throw new NotImplementedException(); }
        public static void RaiseOptionsChangedNotify(object sender, OptionsEventArgs args) { throw new NotImplementedException(); }

        public string TempFolder { get; set; }
        public SynchOptions SynchSettingsMSSQL { get; set; }
        public SynchOptions SynchSettingsOracle { get; set; }
        public SynchOptions SynchSettingsDB2 { get; set; }
        public SynchOptions SynchSettingsMySQL { get; set; }
        public SynchOptions SynchSettingsLocalStorage { get; set; }
        public SynchOptions SynchSettingsSybaseAse { get; set; }
        public ComparisionOptions CompareSettings { get; set; }
        public CompareTypesOptions TypesCompareOptions { get; set; }
        public void Save() { throw new NotImplementedException(); }
    }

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
