using System.Windows;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Interaction logic for PreviewWindow.xaml
    /// </summary>
    public partial class PreviewWindow : Window
    {
        public PreviewWindow()
        {
            InitializeComponent();
        }

        // Handles Close Button Click
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close raises the window's Closing and Closed events, so handlers on those run before
            // it goes away.
            this.Close();
        }

        private void btnSelectIcon_Click(object sender, RoutedEventArgs e)
        {
          
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
