/*
 * Supplies toolbar images as a name-to-index dictionary plus an ImageList. Each number in
 * GetIconsType is the position of an image in the list GetImageList builds, so both must list
 * entries in the same order. For example, "RefreshDataCompareLocal" maps to 3, the fourth image
 * added.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Plugin;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// Images to be used in toolbars
    /// </summary>
    public sealed class MigrationImages : IAssemblyExtension
    {
        public object GetIconsType()
        {
            // Dictionary.Add throws on a repeated key, so each icon name may appear only once.
            Dictionary<string, int> icons = new Dictionary<string, int>();

            icons.Add("DataCompareAndSyncLocal", 0);
            icons.Add("NewProjectDataCompareLocal", 1);
            icons.Add("DataChangeDataCompareLocal", 2);
            icons.Add("RefreshDataCompareLocal", 3);
            icons.Add("CheckDataCompareLocal", 4);
            icons.Add("AdditionalDataCompareLocal", 5);
            icons.Add("MissingDataCompareLocal", 6);
            icons.Add("DifferentDataCompareLocal", 7);
            icons.Add("IdenticalDataCompareLocal", 8);
            icons.Add("ConflictDataCompareLocal", 9);
            icons.Add("SynchronizeDataCompareLocal", 10);

            return icons;
        }

        public ImageList GetImageList()
        {
            ImageList imageList = new ImageList();
            imageList.ColorDepth = ColorDepth.Depth32Bit;

            // The order of these Add calls sets the indexes that GetIconsType returns, so
            // inserting or moving one image shifts every later index.
            imageList.Images.Add(Resources.DataCompareMain);
            imageList.Images.Add(Resources.NewProject);
            imageList.Images.Add(Resources.EditProject);
            imageList.Images.Add(Resources.RefreshDataCompareLocal);
            imageList.Images.Add(Resources.CheckUncheck);
            imageList.Images.Add(Resources.source_only);
            imageList.Images.Add(Resources.target_only);
            imageList.Images.Add(Resources.different);
            imageList.Images.Add(Resources.equal);
            imageList.Images.Add(Resources.conflict1);
            imageList.Images.Add(Resources.synchronize_green);

            return imageList;
        }

    }

}
