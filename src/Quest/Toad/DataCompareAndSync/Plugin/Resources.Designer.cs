using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, images, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Quest.Toad.DataCompareAndSync.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap @add
        {
            get { return (Bitmap)ResourceManager.GetObject("add", resourceCulture); }
        }

        internal static Icon CheckDataCompareLocal
        {
            get { return (Icon)ResourceManager.GetObject("CheckDataCompareLocal", resourceCulture); }
        }

        internal static Icon CheckUncheck
        {
            get { return (Icon)ResourceManager.GetObject("CheckUncheck", resourceCulture); }
        }

        internal static Bitmap Conflict
        {
            get { return (Bitmap)ResourceManager.GetObject("Conflict", resourceCulture); }
        }

        internal static Bitmap conflict1
        {
            get { return (Bitmap)ResourceManager.GetObject("conflict1", resourceCulture); }
        }

        internal static Bitmap DataChangeDataCompareLocal
        {
            get { return (Bitmap)ResourceManager.GetObject("DataChangeDataCompareLocal", resourceCulture); }
        }

        internal static Bitmap DataCompareAndSyncLocal
        {
            get { return (Bitmap)ResourceManager.GetObject("DataCompareAndSyncLocal", resourceCulture); }
        }

        internal static Icon DataCompareMain
        {
            get { return (Icon)ResourceManager.GetObject("DataCompareMain", resourceCulture); }
        }

        internal static Bitmap diff
        {
            get { return (Bitmap)ResourceManager.GetObject("diff", resourceCulture); }
        }

        internal static Bitmap different
        {
            get { return (Bitmap)ResourceManager.GetObject("different", resourceCulture); }
        }

        internal static Icon EditProject
        {
            get { return (Icon)ResourceManager.GetObject("EditProject", resourceCulture); }
        }

        internal static Bitmap equal
        {
            get { return (Bitmap)ResourceManager.GetObject("equal", resourceCulture); }
        }

        internal static Bitmap miss
        {
            get { return (Bitmap)ResourceManager.GetObject("miss", resourceCulture); }
        }

        internal static Icon NewProject
        {
            get { return (Icon)ResourceManager.GetObject("NewProject", resourceCulture); }
        }

        internal static Bitmap NewProjectDataCompareLocal
        {
            get { return (Bitmap)ResourceManager.GetObject("NewProjectDataCompareLocal", resourceCulture); }
        }

        internal static Bitmap RefreshDataCompareLocal
        {
            get { return (Bitmap)ResourceManager.GetObject("RefreshDataCompareLocal", resourceCulture); }
        }

        internal static Bitmap source_only
        {
            get { return (Bitmap)ResourceManager.GetObject("source_only", resourceCulture); }
        }

        internal static Bitmap synchronize_green
        {
            get { return (Bitmap)ResourceManager.GetObject("synchronize_green", resourceCulture); }
        }

        internal static Bitmap SynchronizeDataCompareLocal
        {
            get { return (Bitmap)ResourceManager.GetObject("SynchronizeDataCompareLocal", resourceCulture); }
        }

        internal static Bitmap target_only
        {
            get { return (Bitmap)ResourceManager.GetObject("target_only", resourceCulture); }
        }
    }
}
