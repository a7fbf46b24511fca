/*
 * Builds an observable list of image files found in one folder, so a bound view updates as entries
 * are added. Setting Directory or Path, or constructing with a folder, runs Update. Update adds
 * one ImageFile per .jpg file and then one per .Hir file in that folder.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
namespace DormeZa
{
    public class PhotoList : ObservableCollection<ImageFile>
    {
        DirectoryInfo _directory;
        public DirectoryInfo Directory
        {
            set
            {
                _directory = value;
                Update();
            }
            get { return _directory; }
        }
        public string Path
        {
            set
            {
                _directory = new DirectoryInfo(value);
                Update();
            }
            get
            {
                return _directory.FullName;
            }
        }
        /// <summary>
        /// Leaves the folder unset, and Update does not run until Directory or Path is assigned.
        /// </summary>
        public PhotoList()
        {
        }
        public PhotoList(DirectoryInfo directory)
        {
            _directory = directory;
            Update();
        }
        public PhotoList(string path)
            : this(new DirectoryInfo(path))
        {
        }
        /// <summary>
        /// Adds all jpg files before any Hir files, and keeps entries that are already in the
        /// collection.
        /// </summary>
        private void Update()
        {
            foreach (FileInfo info in _directory.GetFiles("*.jpg"))
            {
                this.Add(new ImageFile(info.FullName));
            }
            foreach (FileInfo info in _directory.GetFiles("*.Hir"))
            {
                this.Add(new ImageFile(info.FullName));
            }
        }
    }
}
