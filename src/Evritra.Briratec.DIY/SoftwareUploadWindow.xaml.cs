/*
 * Lets the user pick an image file as an icon, previews it and shows its path, and reads the
 * file's bytes when the submit button is clicked. On load it asks the default service proxy for
 * categories in the local language.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Evritra.Briratec.ClientProxy;
using Evritra.Briratec.Entity;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// SoftwareUploadWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SoftwareUpload : Window
    {
        private string strFileName;

        public SoftwareUpload()
        {
            InitializeComponent();
        }

        private void btnSelectIcon_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "Image Files (*.png,*.jpg,*.gif,*.bmp)|*.png;*.jpg;*.gif;*.bmp";

            if (dialog.ShowDialog() == true)
            {
                // The path is kept in strFileName. Button_Click does nothing until a file has been
                // picked here.
                strFileName = dialog.FileName;
                var bi = new BitmapImage();
                bi.BeginInit();
                bi.UriSource = new Uri(strFileName, UriKind.RelativeOrAbsolute);
                bi.EndInit();
                imgPreview.Source = bi;
                softIcon.Text = strFileName;
            }
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitCategory();
        }

        private void InitCategory()
        {
            ServiceProxy proxy;
            // Without a default proxy, the category request is skipped silently.
            if (!ServiceProxy.TryGetDefaultProxy(out proxy))
            {
                return;
            }

            proxy.GetCategory(LocalCodeInfo.LocalLanguage);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(strFileName))
            {
                return;
            }
            StreamToBytes();
        }

        /// <summary>
        /// 图片转换
        /// </summary>
        private void StreamToBytes()
        {
            // Opens the file read-only while still letting others read it, and sizes the buffer
            // from the file length.
            FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
        }
    }
}
