/*
 * Checks that MigrationImages names as many icons as its image list holds, and that every name
 * maps to a different valid index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.DataCompareAndSync.Plugin;
using Xunit;

namespace Tests
{
    public class MigrationImagesTests
    {
        [Fact]
        public void EveryIconNameReachesAnImageOfTheList()
        {
            var images = new MigrationImages();
            var icons = (Dictionary<string, int>)images.GetIconsType();
            ImageList list = images.GetImageList();

            // The list holds 11 images at 32-bit colour depth.
            Assert.Equal(11, list.Images.Count);
            Assert.Equal(ColorDepth.Depth32Bit, list.ColorDepth);
            Assert.Equal(11, icons.Count);
            // Sorted, the values are exactly 0 to 10, so each index appears once and none is out
            // of range.
            Assert.Equal(Enumerable.Range(0, 11), icons.Values.OrderBy(i => i));
            Assert.All(icons.Values, i => Assert.NotNull(list.Images[i]));
        }
    }
}
