// Stand-in for the DevExpress UI library (no registry serves it): thin WinForms-based
// replacements with only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { LeftCenter }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }

    public class AppearanceObject
    {
        private Color m_backColor;
        private Image m_image;

        internal event EventHandler Changed;

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class XtraUserControl : UserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Appearance.Options.UseBackColor)
            {
                BackColor = Appearance.BackColor;
            }
        }
    }

    /// <summary>A label that shows its appearance's image left of its text.</summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (sender, e) =>
            {
                Image = Appearance.Image;
                ImageAlign = ContentAlignment.MiddleLeft;
                Padding = new Padding(Image == null ? 0 : Image.Width + 4, 0, 0, 0);
                MinimumSize = new Size(0, Image == null ? 0 : Image.Height);
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// Stored but never read: the image always sits left of the text, while a DevExpress
        /// LabelControl places it by this value.
        /// </summary>
        public ImageAlignToText ImageAlignToText { get; set; }
    }

    /// <summary>A text box with a drop-down list and, for each other editor button, a button beside it.</summary>
    public class ComboBoxEdit : UserControl
    {
        private readonly ComboBox m_combo = new ComboBox { Dock = DockStyle.Fill };

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this, m_combo);
            Controls.Add(m_combo);
            Height = m_combo.Height;
            m_combo.SelectionChangeCommitted += (sender, e) =>
            {
                m_combo.Text = m_combo.GetItemText(m_combo.SelectedItem);
                SelectedIndexChanged?.Invoke(this, e);
            };
        }

        public RepositoryItemComboBox Properties { get; }

        /// <summary>Raised when the user picks an entry of the list.</summary>
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return m_combo.SelectedIndex; }
            set { m_combo.SelectedIndex = value; }
        }

        public override string Text
        {
            get { return m_combo.Text; }
            set { m_combo.Text = value; }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Combo }
    public enum BorderStyles { Default, NoBorder }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : ISupportInitialize
    {
        private readonly Control m_owner;
        private readonly ComboBox m_combo;

        internal RepositoryItemComboBox(Control owner, ComboBox combo)
        {
            m_owner = owner;
            m_combo = combo;
        }

        /// <summary>
        /// Starts empty in this stub; a DevExpress combo box's buttons already hold the drop-down
        /// button.
        /// </summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public ComboBox.ObjectCollection Items
        {
            get { return m_combo.Items; }
        }

        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>
        /// Does nothing in this stub, and a button gets a control only when EndInit runs, so one
        /// added afterwards does not show; DevExpress shows editor buttons whenever they are added.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>Adds a button for each editor button but the drop-down, which the list has.</summary>
        public void EndInit()
        {
            foreach (EditorButton button in Buttons.FindAll(b => b.Kind != ButtonPredefines.Combo))
            {
                var control = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
                control.Click += (sender, e) => ButtonClick?.Invoke(m_owner, new ButtonPressedEventArgs(button));
                m_owner.Controls.Add(control);
            }
        }
    }
}

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never }
    public enum BarItemPaintStyle { Standard, CaptionGlyph }

    /// <summary>A status bar item: a glyph and a caption.</summary>
    public class BarStaticItem : ToolStripStatusLabel
    {
        public BarStaticItem()
        {
            Links = new BarItemLinks(this);
        }

        public string Hint
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        public Image Glyph
        {
            get { return Image; }
            set { Image = value; }
        }

        public BarItemVisibility Visibility
        {
            get { return Available ? BarItemVisibility.Always : BarItemVisibility.Never; }
            set
            {
                Available = value == BarItemVisibility.Always;
                Owner?.PerformLayout();
                Owner?.Invalidate();
            }
        }

        public BarItemPaintStyle PaintStyle
        {
            get { return DisplayStyle == ToolStripItemDisplayStyle.ImageAndText ? BarItemPaintStyle.CaptionGlyph : BarItemPaintStyle.Standard; }
            set { DisplayStyle = value == BarItemPaintStyle.CaptionGlyph ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text; }
        }

        public BorderStyles Border
        {
            get { return BorderSides == ToolStripStatusLabelBorderSides.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { BorderSides = value == BorderStyles.NoBorder ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All; }
        }

        public int RightIndent
        {
            get { return Margin.Right; }
            set { Margin = new Padding(Margin.Left, Margin.Top, value, Margin.Bottom); }
        }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public BarItemLinks Links { get; }
    }

    /// <summary>The bars an item is shown on.</summary>
    public class BarItemLinks
    {
        private readonly ToolStripItem m_item;

        internal BarItemLinks(ToolStripItem item)
        {
            m_item = item;
        }

        public void Clear()
        {
            m_item.Owner?.Items.Remove(m_item);
        }
    }
}

namespace DevExpress.XtraReports.UI
{
    /// <summary>A report: its lines of text, shown in a preview window.</summary>
    public class XtraReport
    {
        public List<string> Lines { get; } = new List<string>();

        /// <summary>
        /// Shows the lines as plain monospaced text in a modal window, unlike DevExpress, which
        /// opens a paged print preview of the rendered report.
        /// </summary>
        public void ShowPreview()
        {
            using (var form = new Form { Text = "Print preview", Size = new Size(600, 400) })
            {
                form.Controls.Add(new TextBox
                {
                    Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill,
                    Font = new Font(FontFamily.GenericMonospace, 9), Text = string.Join(Environment.NewLine, Lines)
                });
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Only opens the same preview window in this stub; DevExpress sends the report to a
        /// printer.
        /// </summary>
        public void Print()
        {
            ShowPreview();
        }

        public void ExportToText(string path)
        {
            File.WriteAllLines(path, Lines);
        }
    }
}
