using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Keeps one icon per file extension in a small and a large image list, so the attachment list
    /// shows each file with the icon the system associates with its type.
    /// </summary>
    public class IconListManager
    {
        private readonly ImageList _smallImageList;
        private readonly ImageList _largeImageList;
        private readonly Dictionary<string, int> _extensionList = new Dictionary<string, int>();

        public IconListManager(ImageList smallImageList, ImageList largeImageList)
        {
            _smallImageList = smallImageList;
            _largeImageList = largeImageList;
        }

        /// <summary>
        /// Returns the image index for the file's extension (compared ignoring case), adding the
        /// icon to both lists the first time. Where the system gives no icon, a blank image of the
        /// list's size is added instead.
        /// </summary>
        public int AddFileIcon(string filePath)
        {
            string extension = Path.GetExtension(filePath).ToLower();
            int index;
            if (_extensionList.TryGetValue(extension, out index))
            {
                return index;
            }
            Image image;
            try
            {
                image = Icon.ExtractAssociatedIcon(filePath).ToBitmap();
            }
            catch
            {
                image = new Bitmap(_smallImageList.ImageSize.Width, _smallImageList.ImageSize.Height);
            }
            index = _smallImageList.Images.Count;
            _smallImageList.Images.Add(image);
            _largeImageList.Images.Add(image);
            _extensionList.Add(extension, index);
            return index;
        }
    }
}
