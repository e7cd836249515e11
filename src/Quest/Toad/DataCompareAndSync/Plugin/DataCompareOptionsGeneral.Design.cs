namespace Quest.Toad.DataCompareAndSync.Plugin
{
    using System.Windows.Forms;

    using Quest.DataCompare.PL;
    using Quest.DataCompare.UI;
    using Quest.DataCompare.UI.OptionPages;
    using Quest.Toad.Help;
    using Quest.Toad.Settings;

    /// <summary>
    /// Contains the General DataCompare options.
    /// </summary>
    public sealed partial class DataCompareOptionsGeneral : UserControl, IConfigControl, IHelpContext
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DataCompareOptionsGeneral
            // 
            this.Name = "DataCompareOptionsGeneral";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
