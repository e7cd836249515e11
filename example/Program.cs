// Does the host program's part: creates the plug-in's classes and sets them going.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.DataCompareAndSync.Plugin;
using Quest.Toad.Plugin;

namespace Example
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : "")
            {
                case "images":
                    return Images();
                default:
                    Console.Error.WriteLine("usage: Example.exe images");
                    return 2;
            }
        }

        // The host asks the plug-in's IAssemblyExtension for its toolbar icons.
        private static int Images()
        {
            IAssemblyExtension extension = new MigrationImages();
            var icons = (Dictionary<string, int>)extension.GetIconsType();
            ImageList images = extension.GetImageList();
            foreach (KeyValuePair<string, int> icon in icons)
            {
                var image = images.Images[icon.Value];
                Console.WriteLine("{0} {1} {2}x{3}", icon.Key, icon.Value, image.Width, image.Height);
            }
            return 0;
        }
    }
}
