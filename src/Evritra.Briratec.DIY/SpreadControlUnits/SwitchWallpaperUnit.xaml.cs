using System.Windows;
using Evritra.Briratec.DIY.SpreadControlls;
using Microsoft.Win32;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Sets the wallpapers of the SwitchWallpaper action: Sort 1 switches through the pictures of a folder
    ///     (ImageFolderPath, in order when SortMode is true), any other Sort sets one picture (ImageFilePath).
    /// </summary>
    public partial class SwitchWallpaperUnit : SpreadUnitBase
    {
        private SwitchWallpaperEnity entity;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchWallpaperUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The wallpaper entity.</param>
        public SwitchWallpaperUnit(SpreadContainer parentContainer, SwitchWallpaperEnity entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.entity = entity;
            this.containerGrid.DataContext = entity;
            this.FolderRadio.IsChecked = entity.Sort == 1;
            this.FileRadio.IsChecked = entity.Sort != 1;
            this.ShowSort();
        }

        private void SortRadio_Click(object sender, RoutedEventArgs e)
        {
            this.entity.Sort = this.FolderRadio.IsChecked == true ? 1 : 2;
            this.ShowSort();
        }

        private void btnAttach_Click(object sender, RoutedEventArgs e)
        {
            if (this.entity.Sort == 1)
            {
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.entity.ImageFolderPath = dialog.SelectedPath;
                }
            }
            else
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Image Files (*.png,*.jpg,*.jpeg,*.gif,*.bmp)|*.png;*.jpg;*.jpeg;*.gif;*.bmp";
                if (dialog.ShowDialog() == true)
                {
                    this.entity.ImageFilePath = dialog.FileName;
                }
            }
            this.ShowSort();
        }

        /// <summary>
        /// Shows the path of the chosen sort; the order applies to a folder only.
        /// </summary>
        private void ShowSort()
        {
            this.txtPath.Text = this.entity.Sort == 1 ? this.entity.ImageFolderPath : this.entity.ImageFilePath;
            this.chbSortMode.IsEnabled = this.entity.Sort == 1;
        }
    }
}
