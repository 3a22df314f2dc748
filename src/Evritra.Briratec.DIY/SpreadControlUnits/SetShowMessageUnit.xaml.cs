/*
 * A settings unit for a message display that edits a ShowMessageEntity. A file dialog behind a
 * templated attach button sets the background picture, a Windows Forms colour dialog sets the
 * annotation colour, and a Windows Forms font dialog sets the font options. Each dialog writes
 * directly into the entity field, which is the same object the grid binds to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Evritra.Briratec.DIY.SpreadControlls;
using WinForms = System.Windows.Forms;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// SetShowMessageUnit.xaml 的交互逻辑
    /// </summary>
    public partial class SetShowMessageUnit : SpreadUnitBase
    {
        private ShowMessageEntity showmessageEntity;

        public SetShowMessageUnit(SpreadContainer parentContainer, ShowMessageEntity entity)
            : base(parentContainer, entity)
        {
            showmessageEntity = this.SpreadUnitEntity as ShowMessageEntity;

            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = entity;
            // The passed entity replaces the earlier cast of SpreadUnitEntity, so
            // showmessageEntity always ends up as the constructor argument.
            this.showmessageEntity = entity;
            this.Loaded += new RoutedEventHandler(AutoPhotoUnit_Loaded);
        }

        #region 事件

        private void AutoPhotoUnit_Loaded(object sender, RoutedEventArgs e)
        {
            // The button lives in attachContent's template, so it can only be found once that
            // template has been applied; if it is missing, nothing is wired.
            Button btnControl = this.attachContent.Template.FindName("btnAttach", this.attachContent) as Button;
            if (btnControl == null)
            {
                return;
            }
            // Removing before adding keeps a single handler even when Loaded fires more than once.
            btnControl.Click -= new RoutedEventHandler(btnControl_Click);
            btnControl.Click += new RoutedEventHandler(btnControl_Click);
        }

        private void btnControl_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

            dialog.Filter = "Image Files (*.png,*.jpg,*.jpeg,*.gif,*.bmp,*.tiff)|*.png;*.jpg;*.jpeg;*.gif;*.bmp;*.tiff";

            if (dialog.ShowDialog().Value)
            {
                // Only a file that passes the size check is stored. The entity path, the displayed
                // content and FireWarranteeAction on the stub are then updated together.
                bool maxSizeMatch = Evritra.Briratec.DeskTop.Common.Utilities.FileSystemHelper.CheckFileSize(dialog.FileName);
                if (maxSizeMatch)
                {

                    showmessageEntity.BackGroundPicture = dialog.FileName;
                    this.attachContent.Content = dialog.FileName;

                    this.FireWarranteeAction(this.ConnectorStub);
                }
                else
                {
                    // The localized failure message is formatted with the decimal value 10.
                    Evritra.Briratec.DeskTop.Common.PromptMessageWindow win = new Evritra.Briratec.DeskTop.Common.PromptMessageWindow(string.Format(Evritra.Briratec.Entity.LanguageResourceHelper.
                    RetrieveValue("Builder_Upload_Failed_MaxFileLength"), 10M), Evritra.Briratec.Entity.Enums.PromptMessageMode.OK);
                    win.ShowDialog();
                }
            }
        }

        private void AnnotationColor_ButtonClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog colorPicker = new System.Windows.Forms.ColorDialog();

            if (colorPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only the red, green and blue channels are copied, as integers from 0 to 255; the
                // chosen colour's alpha is not kept.
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = System.Windows.Media.Color.FromRgb(colorPicker.Color.R, colorPicker.Color.G, colorPicker.Color.B);
                showmessageEntity.R = Convert.ToInt32(brush.Color.R);
                showmessageEntity.G = Convert.ToInt32(brush.Color.G);
                showmessageEntity.B = Convert.ToInt32(brush.Color.B);
            }
        }
        private void AnnotationFont_ButtonClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FontDialog dialog = new System.Windows.Forms.FontDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Font.Size is copied as the Windows Forms font reports it, together with the
                // bold, strikeout, underline and italic flags.
                showmessageEntity.FontFamily = dialog.Font.FontFamily.Name;
                showmessageEntity.FontSize = dialog.Font.Size;
                showmessageEntity.Bold = dialog.Font.Bold;
                showmessageEntity.StrikeThrough = dialog.Font.Strikeout;
                showmessageEntity.UnderLine = dialog.Font.Underline;
                showmessageEntity.Italic = dialog.Font.Italic;
            }
        }
        #endregion
    }
}
