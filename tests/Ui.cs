using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.DataCompare.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Works the plug-in's windows as a user would.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Starts from no settings file and no temp folder in the plug-in's user folder, which is
        /// there, and with errors shown, not logged: a DataCompareEngine sets the logger for good.
        /// </summary>
        public static void ResetOptions()
        {
            Quest.DataCompare.PL.Settings.ExternalLogger = null;
            Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);
            Directory.CreateDirectory(Options.UserFolder);
            File.Delete(SettingsFile);
            Options.Cancel();
            if (Directory.Exists(Options.Instance.TempFolder))
            {
                Directory.Delete(Options.Instance.TempFolder, true);
            }
        }

        public static string SettingsFile
        {
            get { return Path.Combine(Options.UserFolder, "DataCompareOptions.xml"); }
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            return root.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T t ? new[] { t } : new T[0]));
        }

        public static IEnumerable<string> RowNames(Control page)
        {
            return All<DataGridView>(page).Single().Rows.Cast<DataGridViewRow>().Select(r => (string)r.HeaderCell.Value);
        }

        /// <summary>Types a value into the grid row of that name.</summary>
        public static void Edit(Control page, string row, string value)
        {
            All<DataGridView>(page).Single().Rows.Cast<DataGridViewRow>().Single(r => (string)r.HeaderCell.Value == row).Cells[0].Value = value;
        }

        /// <summary>Runs the action; each dialog it opens is answered by the handler, which closes it.</summary>
        public static void Dialogs(Action action, Action<Form> answer)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                {
                    answer(form);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        public static void Click(Form form, string button)
        {
            All<Button>(form).First(b => b.Text == button).PerformClick();
        }

        /// <summary>Runs the action and returns the messages of the dialogs it showed.</summary>
        public static List<string> Messages(Action action)
        {
            var messages = new List<string>();
            Dialogs(action, form =>
            {
                messages.Add(string.Join(" ", All<Label>(form).Select(l => l.Text)));
                form.Close();
            });
            return messages;
        }
    }
}
