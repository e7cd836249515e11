/*
 * Edits option pages through their grids with Ui.Edit, saves them with SaveConfig, then calls
 * Options.Cancel before reading Options.Instance, so a value checked there is one that was saved.
 * The constructor's Ui.ResetOptions starts every test with no settings file. Tests that change the
 * static Global.LicensedProviders or subscribe to Options.OptionsChanged undo it in finally,
 * because later tests run in the same process.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quest.DataCompare.UI;
using Quest.Toad.DataCompareAndSync.Plugin;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Tests
{
    public class OptionPagesTests
    {
        public OptionPagesTests()
        {
            Ui.ResetOptions();
        }

        [Theory]
        [InlineData("DB2")]
        [InlineData("Oracle")]
        [InlineData("MSSQL")]
        public void SyncPageSavesAnEditedValue(string provider)
        {
            // One theory covers the three provider pages, each with its own settings object.
            Control page = provider == "DB2" ? new DataCompareOptionsDB2()
                : provider == "Oracle" ? (Control)new DataCompareOptionsOracle() : new DataCompareOptionsMSSQL();
            Ui.Edit(page, "NStatements", "7");
            ((IConfigControl)page).SaveConfig();

            // Cancel discards state that was not saved, so a 7 read afterwards came through
            // SaveConfig.
            Options.Cancel();
            var saved = provider == "DB2" ? Options.Instance.SynchSettingsDB2
                : provider == "Oracle" ? Options.Instance.SynchSettingsOracle : Options.Instance.SynchSettingsMSSQL;
            Assert.Equal(7, saved.NStatements);
        }

        [Fact]
        public void GeneralPageSavesTheTempFolder()
        {
            var page = new DataCompareOptionsGeneral();
            Ui.Edit(page, "TempFolder", "/tmp/dc-temp");
            page.SaveConfig();

            Options.Cancel();
            // The folder is saved with a trailing slash added.
            Assert.Equal("/tmp/dc-temp/", Options.Instance.TempFolder);
        }

        [Fact]
        public void SyncAndComparePageWritesTheCompareSettings()
        {
            var page = new SyncAndCompareOptionsPage();
            Ui.Edit(page, "IgnoreCase", "True");
            page.SaveConfig();
            // Options.Instance.Save is called as well before Cancel.
            Options.Instance.Save();

            Options.Cancel();
            Assert.True(Options.Instance.CompareSettings.IgnoreCase);
        }

        [Fact]
        public void UnchangedPageRaisesNoNoticeButSaves()
        {
            int notices = 0;
            EventHandler<Quest.DataCompare.UI.GeneralUI.OptionsEventArgs> count = (sender, e) => notices++;
            Options.OptionsChanged += count;
            try
            {
                // Saving an unedited page raises no OptionsChanged notice yet still writes the
                // settings file. One edit then raises exactly one notice.
                new DataCompareOptionsOracle().SaveConfig();
                Assert.Equal(0, notices);
                Assert.True(System.IO.File.Exists(Ui.SettingsFile));

                var page = new DataCompareOptionsOracle();
                Ui.Edit(page, "SchemaQualify", "True");
                page.SaveConfig();
                Assert.Equal(1, notices);
            }
            finally
            {
                Options.OptionsChanged -= count;
            }
        }

        [Fact]
        public void RestoreDefaultsReplacesCompareSettingsOnlyOnSave()
        {
            Options.Instance.CompareSettings.IgnoreCase = true;
            var page = new SyncAndCompareOptionsPage();
            LinkLabel link = Ui.All<LinkLabel>(page).Single();
            // OnLinkClicked is protected, so the restore-defaults link is clicked through
            // reflection.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

            // The click alone leaves the stored value; it changes only when the page is saved.
            Assert.True(Options.Instance.CompareSettings.IgnoreCase);
            page.SaveConfig();
            Assert.False(Options.Instance.CompareSettings.IgnoreCase);
        }

        [Fact]
        public void SyncRowsShowExactlyForLicensedProviders()
        {
            // Rows named "Provider: setting" appear only for licensed providers, so with none
            // licensed there are none.
            Assert.DoesNotContain(Ui.RowNames(new SyncAndCompareOptionsPage()), n => n.Contains(": "));
            Global.LicensedProviders.AddRange(new[] { "MySQL", "DB2" });
            try
            {
                var prefixes = Ui.RowNames(new SyncAndCompareOptionsPage()).Where(n => n.Contains(": ")).Select(n => n.Split(':')[0]);
                // The sorted distinct prefixes are exactly the two licensed providers.
                Assert.Equal(new[] { "DB2", "MySQL" }, prefixes.Distinct().OrderBy(p => p));
            }
            finally
            {
                Global.LicensedProviders.Clear();
            }
        }

        [Fact]
        public void LocalStorageSyncSettingsAreWrittenBackOnSave()
        {
            Global.LicensedProviders.Add("Local Storage");
            try
            {
                var page = new SyncAndCompareOptionsPage();
                // The settings are loaded again while the page is open, as another page's failed save does.
                Options.Cancel();
                Ui.Edit(page, "LocalStorage: NStatements", "7");
                page.SaveConfig();
                // The value saved after the reload still lands in Options.Instance.
                Assert.Equal(7, Options.Instance.SynchSettingsLocalStorage.NStatements);
            }
            finally
            {
                Global.LicensedProviders.Clear();
            }
        }

        [Fact]
        public void FailedSaveRollsBackAndReports()
        {
            // A listener that throws makes the save fail.
            EventHandler<Quest.DataCompare.UI.GeneralUI.OptionsEventArgs> fail = (sender, e) => throw new InvalidOperationException("listener failed");
            Options.OptionsChanged += fail;
            try
            {
                var page = new DataCompareOptionsDB2();
                Ui.Edit(page, "NStatements", "9");
                // The exception's message appears in a dialog, which Ui.Messages reads and closes.
                Assert.Equal(new[] { "listener failed" }, Ui.Messages(page.SaveConfig));
            }
            finally
            {
                Options.OptionsChanged -= fail;
            }
            // After the failed save, the value is still 0 both in memory and after Cancel.
            Assert.Equal(0, Options.Instance.SynchSettingsDB2.NStatements);
            Options.Cancel();
            Assert.Equal(0, Options.Instance.SynchSettingsDB2.NStatements);
        }
    }
}
