namespace Quest.Toad.DataCompareAndSync.Plugin
{
    using System.Windows.Forms;

    using Quest.DataCompare.PL;
    using Quest.DataCompare.UI;
    using Quest.DataCompare.UI.OptionPages;
    using Quest.Toad.Help;
    using Quest.Toad.Plugin;
    using Quest.Toad.Settings;

    /// <summary>
    /// Summary description for DataCompareOptionsDB2.
    /// </summary>
    public sealed partial class DataCompareOptionsDB2 : UserControl, IConfigControl, IHelpContext
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DataCompareOptionsDB2
            // 
            this.Name = "DataCompareOptionsDB2";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
