namespace Quest.Toad.DataCompareAndSync.Plugin
{
    using System.Windows.Forms;
    using Quest.DataCompare.PL;
    using Quest.DataCompare.UI;
    using Quest.DataCompare.UI.OptionPages;
    using Quest.Toad.Help;
    using Quest.Toad.Settings;

    /// <summary>
    /// Contains the Oracle DataCompare and synchronization options.
    /// </summary>
    public sealed partial class DataCompareOptionsOracle : UserControl, IConfigControl, IHelpContext
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DataCompareOptionsOracle
            // 
            this.Name = "DataCompareOptionsOracle";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
