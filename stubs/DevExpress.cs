// Stand-in for the DevExpress UI library (no registry serves it): thin WinForms-based
// replacements with only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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
        public Color BackColor { get; set; }
        public Image Image { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class XtraUserControl : UserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageAlignToText ImageAlignToText { get; set; }
    }

    public class ComboBoxEdit : UserControl
    {
        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();
        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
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
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public List<object> Items { get; } = new List<object>();
        public event ButtonPressedEventHandler ButtonClick;
        public void BeginInit() { }
        public void EndInit() { throw new NotImplementedException(); }
    }
}

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never }
    public enum BarItemPaintStyle { Standard, CaptionGlyph }

    public class BarStaticItem : ToolStripStatusLabel
    {
        public string Hint { get; set; }
        public Image Glyph { get; set; }
        public BarItemVisibility Visibility { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BorderStyles Border { get; set; }
        public int RightIndent { get; set; }
        public string Caption { get; set; }
        public List<ToolStrip> Links { get; } = new List<ToolStrip>();
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public List<string> Lines { get; } = new List<string>();
        public void ShowPreview() { throw new NotImplementedException(); }
        public void Print() { throw new NotImplementedException(); }
        public void ExportToText(string path) { throw new NotImplementedException(); }
    }
}
