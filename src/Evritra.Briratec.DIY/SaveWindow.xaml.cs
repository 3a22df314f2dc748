/*
 * Collects a software name, description and icon for saving a project, and can draw a text
 * annotation onto the icon. The icon comes from one of ten preset thumbnails, an image file picked
 * in an open-file dialog, or a screen capture. Whichever is chosen is kept in currentImage and
 * previewed in imgPrivate. On load the annotation adorner is attached and hidden, a default icon
 * is set, the attach control is wired, and the fields may be prefilled from DownloadSoftware. Both
 * save buttons validate the input, build a new DownloadedSoftware, render the icon with its
 * annotation into a temporary PNG and confirm any overwrite before closing with DialogResult true,
 * leaving the outcome in DownloadSoftware, IsSaveAndManage and IsCoverExist.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Evritra.Briratec.Common;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.DeskTop.Common;
using Evritra.Briratec.Entity;
using BitmapEncoder = System.Windows.Media.Imaging.BitmapEncoder;
using Clipboard = System.Windows.Clipboard;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Documents;
using Evritra.Briratec.DeskTop.Common.Utilities;
using Point = System.Windows.Point;
using CSharpWin;
using Evritra.Briratec.Entity.Enums;
using System.Windows.Forms;
using T=Evritra.Briratec.Common.Constants.User;
namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Interaction logic for SaveWindow.xaml
    /// </summary>
    public partial class SaveWindow : Window
    {
        /// <summary>
        /// 是否覆盖本地项目
        /// </summary>
        public bool IsCoverExist { get; set; }

        /// <summary>
        /// Name the software had when prefilled by InitInfor, otherwise empty. If the name typed at
        /// save time equals it, GetDownloadedSoftwareObject keeps _softID and the save buttons skip
        /// the existing-file prompt.
        /// </summary>
        private string _softName = string.Empty;
        /// <summary>
        /// Software ID reused while the name is unchanged; GetDownloadedSoftwareObject replaces it
        /// with a fresh GUID whenever the name differs from _softName.
        /// </summary>
        private string _softID = string.Empty;
        /// <summary>
        /// Defaults to true; only the overload constructor changes it, and InitInfor prefills the
        /// fields only when it is false.
        /// </summary>
        private bool IsClickSaveButton = true;
        /// <summary>
        /// Text box inside attachContent's template, found through Template.FindName; it holds the
        /// picked file path and is cleared when a preset thumbnail is chosen.
        /// </summary>
        private TextBox txtIconControl;
        /// <summary>
        /// When non-empty, GetDownloadedSoftwareObject uses it as IconLocalPath in place of the
        /// text box path; Window_Loaded resets it to empty.
        /// </summary>
        private string _iconPath;
        /// <summary>
        /// Image that CheckImage composites with the annotation; when it is null, the text box path
        /// is used as the icon instead.
        /// </summary>
        private BitmapImage currentImage;
        /// <summary>
        /// Adorner layer of adornedCanvas; its visibility is switched together with
        /// annotationTextBox by the Text_Font button.
        /// </summary>
        private AdornerLayer adornerAnnotationLayer;
        private Adorner annotationLayer;

        //判断是从我的软件管理模块过来的，还是从Builder直接过来的
        private bool IsFromManager;
        #region 标注
        /// <summary>
        /// 添加标注内容控件
        /// </summary>
        private bool bShowTextBox = false;
        #endregion

        /// <summary>
        /// All ten preset thumbnails share one click handler, which reads each image's Tag as the
        /// URI of the full icon.
        /// </summary>
        public SaveWindow()
        {
            InitializeComponent();
            img001.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img002.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img003.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img004.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img005.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img006.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img007.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img008.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img009.MouseLeftButtonDown += img_MouseLeftButtonDown;
            img010.MouseLeftButtonDown += img_MouseLeftButtonDown;

            // The narrower font is applied only for the en-US locale; other locales keep the XAML
            // font.
            if (LocalCodeInfo.LocalLanguage == "en-US")
            {
                FontFamily = new FontFamily("Arial Narrow");
            }
            txtSoftwareName.Focus();
        }
        /// <summary>
        /// Chains to the default constructor first, so the handlers and focus are already set
        /// before the flag is stored.
        /// </summary>
        public SaveWindow(bool IsClickSaveButton)
            : this()
        {
            this.IsClickSaveButton = IsClickSaveButton;
        }

        /// <summary>
        /// init control
        /// </summary>
        private void InitComponent()
        {
            // Called from Window_Loaded because Template.FindName finds nothing until the template
            // of attachContent has been applied.
            SetSelectIconControlEvent();
            IsSaveAndManage = false;
        }

        /// <summary>
        /// set select icon Control click event
        /// </summary>
        private void SetSelectIconControlEvent()
        {
            // Both template parts are looked up by name; the text box reference is kept in a field
            // for later reads.
            var attachButton = attachContent.Template.FindName("btnAttach", attachContent) as Button;
            txtIconControl = attachContent.Template.FindName("txtAttach", attachContent) as TextBox;
            attachButton.Click += (sender, args) =>
            {
                var dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.InitialDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\Icons");
                dialog.RestoreDirectory = true;
                dialog.Filter = "Image Files (*.png,*.jpg,*.gif,*.bmp)|*.png;*.jpg;*.gif;*.bmp";

                // On OK the path goes to the text box and into currentImage, so CheckImage later
                // renders this file rather than the default icon.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = dialog.FileName;
                    txtIconControl.Text = path;
                    currentImage = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                    imgPrivate.Source = currentImage;
                }
            };
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #region annotation funtion

        /// <summary>
        /// The order matters: InitComponent must run before InitInfor, because InitInfor writes to
        /// txtIconControl, which stays null until InitComponent finds it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.adornerAnnotationLayer = AdornerLayer.GetAdornerLayer(this.adornedCanvas);
            this.annotationLayer = new ImageAnnotationAdorner(this.annotationTextBox);
            this.adornerAnnotationLayer.Add(this.annotationLayer);
            // Both the adorner and the text box start hidden; only the Text_Font button shows
            // them.
            this.adornerAnnotationLayer.Visibility = Visibility.Hidden;
            this.annotationTextBox.Visibility = Visibility.Hidden;

            // The preview and currentImage get two separate BitmapImage objects of the same
            // default resource, so an icon exists even if the user never picks one.
            imgPrivate.Source = new BitmapImage(new Uri("pack://application:,,,/Evritra.Briratec.DIY;component/Resources/Images/005.png", System.UriKind.RelativeOrAbsolute));
            currentImage = new BitmapImage(new Uri("pack://application:,,,/Evritra.Briratec.DIY;component/Resources/Images/005.png", System.UriKind.RelativeOrAbsolute));
            _iconPath = string.Empty;
            InitComponent();
            InitLocaleCode();
            InitInfor();
            this.txtSoftwareName.SelectAll();
        }
        #endregion


        /// <summary>
        /// Init Widthd From ManagerDesk
        /// </summary>
        private void InitInfor()
        {
            // Runs only when the caller set DownloadSoftware before the window loaded. Prefilling
            // needs both IsFromManager on that object and IsClickSaveButton false.
            if (DownloadSoftware != null)
            {
                if (DownloadSoftware.IsFromManager && !IsClickSaveButton)
                {
                    txtSoftwareName.Text = DownloadSoftware.Name;
                    txtDetailInfo.Text = DownloadSoftware.Description;
                    txtIconControl.Text = DownloadSoftware.IconLocalPath;
                    // The text box receives the stored path even when the file is missing; only
                    // the preview depends on the file existing.
                    if (File.Exists(DownloadSoftware.IconLocalPath))
                    {
                        imgPrivate.Source = new BitmapImage(new Uri(DownloadSoftware.IconLocalPath, UriKind.RelativeOrAbsolute));
                    }
                    // Recording the ID and name here lets an unchanged name keep its ID and bypass
                    // the overwrite prompt at save time.
                    _softID = DownloadSoftware.SoftwareID;
                    _softName = DownloadSoftware.Name;
                }
                if (IsClickSaveButton == false)
                {
                    IsFromManager = DownloadSoftware.IsFromManager;
                }
            }
        }

        /// <summary>
        /// change LocalCode
        /// </summary>
        private void InitLocaleCode()
        {
        }

        /// <summary>
        ///  to check the current user is login or not.
        ///  if current user has login,then return a logined=trure
        ///  otherwise return a logined = false.
        /// </summary>
        ///  <returns>if current user has loginned then return true, otherwise return false</returns>
        private bool checkUserLogined()
        {
            // A null or empty Email counts as not logged in.
            if (string.IsNullOrEmpty(User.CurrentUser.Email))
                return false;
            return true;
        }

        public bool IsSaveAndManage { get; set; }
        public DownloadedSoftware DownloadSoftware { get; set; }

        /// <summary>
        /// Steps run in order: field checks, name characters, the file opened through arguments,
        /// building the object, rendering the icon, then the existing-project check. Any failing
        /// step returns and leaves the window open.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckUploadInfo())
            {
                return;
            }

            bool b = RegexHelper.IsValidSoftwareName(txtSoftwareName.Text);
            if (!b)
            {
                var promptMsgWindow = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_IllegalCharacter"), PromptMessageMode.OnlyCancel);
                promptMsgWindow.ShowDialog();
                return;
            }
            //关联文件关联的软件传给Builder不能清空，需要手动保存或另保存过之后才能清空
            if (CommonValues.IsOpenWithArgs)
            {
                // Confirming deletes the file that was opened through arguments and clears the
                // flag; cancelling aborts the save, and a failed delete shows a message and also
                // aborts.
                var closeWindow = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_SoftFromDesk"), PromptMessageMode.OKCancel);
                var result = closeWindow.ShowDialog();
                if (result != null && (bool)result)
                {
                    if (File.Exists(CommonValues.OpenFilePath))
                    {
                        try
                        {
                            File.Delete(CommonValues.OpenFilePath);
                        }
                        catch (Exception)
                        {
                            closeWindow = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_UsedbyOtherProcess"), PromptMessageMode.OKCancel);
                            closeWindow.ShowDialog();
                            return;
                        }
                    }
                    CommonValues.IsOpenWithArgs = false;
                }
                else
                {
                    return;
                }
            }

            // DownloadSoftware is replaced by a fresh object; CheckImage must come after it
            // because it writes IconLocalPath on this object.
            DownloadSoftware = GetDownloadedSoftwareObject();

            CheckImage();

            IsSaveAndManage = false;
            //判断文件是否已存在
            if (File.Exists(Path.Combine(CommonPath.MyDevelopedProjectFilePath, DownloadSoftware.Name + ".project"))&&_softName!=DownloadSoftware.Name)
            {
                // Shown only when a .project file with the new name already exists and the name
                // differs from the prefilled one. OK closes as saved; cancel keeps the window open
                // and focuses the name.
                var window = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_SaveWindow_FileExsit"), PromptMessageMode.OK_Cancel);
                if ((bool)window.ShowDialog())
                {
                    DialogResult = true;
                    Close();
                }
                else
                {
                    txtSoftwareName.Focus();
                }
            }
            else
            {
                DialogResult = true;
                Close();
            }

        }
       
        /// <summary>
        /// Set to Cancel only by btnCancel_Click; btnClose_Click reports through DialogResult
        /// instead.
        /// </summary>
        public System.Windows.Forms.DialogResult Result { get; set; }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Same sequence as btnSave_Click except that IsSaveAndManage is set to true.
        /// </summary>
        private void btnSaveManage_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckUploadInfo())
            {
                return;
            }
            bool b = RegexHelper.IsValidSoftwareName(txtSoftwareName.Text);
            if (!b)
            {
                var promptMsgWindow = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_IllegalCharacter"), PromptMessageMode.OnlyCancel);
                promptMsgWindow.ShowDialog();
                return;
            }
            //关联文件关联的软件传给Builder不能清空，需要手动保存或另保存过之后才能清空
            if (CommonValues.IsOpenWithArgs)
            {
                var closeWindow = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_SoftFromDesk"), PromptMessageMode.OKCancel);
                var result = closeWindow.ShowDialog();
                if (result != null && (bool)result)
                {
                    if (File.Exists(CommonValues.OpenFilePath))
                    {
                        try
                        {
                            File.Delete(CommonValues.OpenFilePath);
                        }
                        catch (Exception)
                        {
                            closeWindow = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_UsedbyOtherProcess"), PromptMessageMode.OKCancel);
                            closeWindow.ShowDialog();
                            return;
                        }
                    }
                    CommonValues.IsOpenWithArgs = false;
                }
                else
                {
                    return;
                }
            }

            DownloadSoftware = GetDownloadedSoftwareObject();

            CheckImage();

            IsSaveAndManage = true;

            //判断文件是否已存在
            if (File.Exists(Path.Combine(CommonPath.MyDevelopedProjectFilePath, DownloadSoftware.Name + ".project")) && _softName != DownloadSoftware.Name)
            {
                var window = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_SaveWindow_FileExsit"), PromptMessageMode.OK_Cancel);
                if ((bool)window.ShowDialog())
                {
                    DialogResult = true;
                    Close();
                }
                else
                {
                    txtSoftwareName.Focus();
                }
            }
            else
            {
                DialogResult = true;
                Close();
            }
            // Assigned after Close() has been called, and whichever branch above ran.
            this.Tag = "DONOTCLOSE";

        }


        /// <summary>
        /// 校验Icon
        /// </summary>
        private void CheckImage()
        {
            // Offsets the annotation box from the image's canvas position to place the text on the
            // icon. Example: image at (10, 20) and text box at (50, 60) give a rectangle at
            // (50-10-7, 60-20-9) = (33, 31), sized like the text box. An unset image position
            // counts as 0.
            if (currentImage != null)
            {
                double left = Canvas.GetLeft(imgPrivate);
                if (double.IsNaN(left))
                {
                    left = 0.0;
                }
                double top = Canvas.GetTop(imgPrivate);
                if (double.IsNaN(top))
                {
                    top = 0.0;
                }
                double right = Canvas.GetLeft(this.annotationTextBox);
                double bottom = Canvas.GetTop(this.annotationTextBox);

                Rect rect = new Rect(right - left-7, bottom - top - 9, annotationTextBox.Width,
                                        annotationTextBox.Height);
                // The combined image replaces currentImage, so the preview's annotation is baked
                // into the saved icon.
                currentImage = UISnapshotHelper.BitmapSourceToBitmapImage(UISnapshotHelper.CombineImageSource(imgPrivate, annotationTextBox, rect));
                // A new GUID file name is used each time, so every save writes a separate PNG in
                // the temp image folder.
                string path = CommonPath.TempImagePath + Path.DirectorySeparatorChar + Guid.NewGuid() + ".png";
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    var pngEncoder = new PngBitmapEncoder();
                    pngEncoder.Frames.Add(BitmapFrame.Create(currentImage));
                    pngEncoder.Save(fs);
                }
                // This overrides the IconLocalPath that GetDownloadedSoftwareObject set.
                DownloadSoftware.IconLocalPath = path;

            }
            else
            {
                // With no image in memory, the path typed or picked in the text box is used as it
                // is.
                DownloadSoftware.IconLocalPath = txtIconControl.Text;
            }
        }


        /// <summary>
        /// 客户要求上传验证注释
        /// </summary>
        /// <returns></returns>
        private bool CheckUploadInfo()
        {
            // Returns false after the first failing check, which shows a message. Checks run in
            // order: empty name, name conflicts, then a missing icon.
            const bool result = false;


            if (string.IsNullOrEmpty(txtSoftwareName.Text.Trim()))
            {
                ShowMessageBox(LanguageResourceHelper.RetrieveValue("Builder_Upload_EmptySoftName"));
                return result;
            }

            // With an empty Email, a name found by IsAllListContainUserDevelopedSoft blocks the
            // save. With an Email, a name found by IsAllListContainAnonymityUserDevelopSoft asks
            // the user, and the answer is kept in IsCoverExist.
            if (string.IsNullOrEmpty(User.CurrentUser.Email))
            {
                if (SoftwareController.IsAllListContainUserDevelopedSoft(txtSoftwareName.Text.Trim()))
                {
                    ShowMessageBox(LanguageResourceHelper.RetrieveValue("Builder_SaveWindow_FileExsit_CannotSave"));
                    return result;
                }

            }
            else
            {
                if (SoftwareController.IsAllListContainAnonymityUserDevelopSoft(txtSoftwareName.Text.Trim()))
                {
                    var window = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_SaveWindow_FileExsit"), PromptMessageMode.OK_Cancel);
                    IsCoverExist = (bool)window.ShowDialog();
                    if (!IsCoverExist)
                    {
                        return result;
                    }
                }
            }

            // Fails only when there is no image in memory and no path in the text box.
            if (currentImage == null && string.IsNullOrEmpty(txtIconControl.Text))
            {
                ShowMessageBox(LanguageResourceHelper.RetrieveValue("Builder_Upload_EmptySoftIcon"));
                return result;
            }
            return true;
        }

        /// <summary>
        /// 显示提示消息
        /// </summary>
        /// <param name="strMessage"></param>
        private void ShowMessageBox(string strMessage)
        {
            // Every message uses OKCancel mode, and the answer is ignored.
            var promptMsgWindow = new PromptMessageWindow(strMessage, PromptMessageMode.OKCancel);
            promptMsgWindow.ShowDialog();
        }
        /// <summary>
        /// 获取上传的控件对象
        /// </summary>
        /// <returns></returns>
        private DownloadedSoftware GetDownloadedSoftwareObject()
        {
            // IconPath is the text after the last backslash. For example "C:\Icons\app.png" gives
            // "app.png"; with no backslash, LastIndexOf returns -1, so the whole text is kept.
            var softDocument = new DownloadedSoftware();
            softDocument.Name = txtSoftwareName.Text;
            var tempArray = txtIconControl.Text.Substring(txtIconControl.Text.LastIndexOf("\\") + 1);
            softDocument.IconPath = tempArray;
            softDocument.Description = txtDetailInfo.Text;
            // On a fresh save _softName is empty while the name cannot be, so a new ID is always
            // generated; a renamed prefilled project gets one too.
            if (!_softName.Equals(softDocument.Name))
            {
                string softwareId = Guid.NewGuid().ToString();
                _softID = softwareId;
            }
            softDocument.SoftwareID = _softID;
            // Example: the name "Demo" gives Demo.project inside MyDevelopedProjectFilePath, the
            // same path the save buttons test for an existing file.
            softDocument.ProjectPath = Path.Combine(CommonPath.MyDevelopedProjectFilePath, softDocument.Name);
            softDocument.ProjectPath = softDocument.ProjectPath + ".project";
            // CheckImage overwrites this value later in both save paths.
            if (string.IsNullOrEmpty(_iconPath))
            {
                softDocument.IconLocalPath = txtIconControl.Text;
            }
            else
            {
                softDocument.IconLocalPath = _iconPath;
            }
            // UserID and Author are set only when the current user has a non-empty ID; otherwise
            // they keep the entity's defaults.
            if (User.CurrentUser.ID != null && User.CurrentUser.ID!=string.Empty)
            {
                softDocument.UserID = User.CurrentUser.ID;
                softDocument.Author = User.CurrentUser.NickName;
            }
            return softDocument;
        }

        /// <summary>
        /// The captured image is written to a memory stream as BMP and decoded into a WPF
        /// BitmapImage.
        /// </summary>
        private void btnPrivate_Click(object sender, RoutedEventArgs e)
        {
            var form = new CaptureImageTool();
            var dialogResult = form.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                var newImage = form.Image;
                var ms = new MemoryStream();

                newImage.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

                // Rewinding is needed because Save leaves the stream at its end, and BitmapImage
                // reads from the current position.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                currentImage = null;
                currentImage = new BitmapImage();
                currentImage.BeginInit();
                currentImage.StreamSource = ms;
                currentImage.EndInit();

                imgPrivate.Source = currentImage;
            }
        }

        /// <summary>
        /// The preview shows the thumbnail's own source, but currentImage is loaded from the URI in
        /// the thumbnail's Tag.
        /// </summary>
        private void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var img = sender as Image;
            imgPrivate.Source = img.Source;
            currentImage = new BitmapImage(new Uri(img.Tag.ToString(), UriKind.RelativeOrAbsolute));
            // The text box is cleared so that a file path picked earlier no longer applies after a
            // preset is chosen.
            txtIconControl = attachContent.Template.FindName("txtAttach", attachContent) as TextBox;
            if (txtIconControl != null)
            {
                txtIconControl.Text = string.Empty;
            }
        }
       
        /// <summary>
        /// Placeholder behaviour: the localized prompt text is cleared on focus only when it is
        /// still the whole content.
        /// </summary>
        private void txtDetailInfo_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtDetailInfo.Text == LanguageResourceHelper.RetrieveValue("Builder_Upload_SoftwareFunctionDescription"))
            {
                txtDetailInfo.Text = "";
            }
        }

        /// <summary>
        /// Restores the prompt text whenever the box is left empty.
        /// </summary>
        private void txtDetailInfo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtDetailInfo.Text == "")
            {
                txtDetailInfo.Text = LanguageResourceHelper.RetrieveValue("Builder_Upload_SoftwareFunctionDescription");
            }
        }

        /// <summary>
        /// Acts on the clicked button's Tag string; senders that are not buttons and unknown tags
        /// do nothing, and Text_Underline does nothing either.
        /// </summary>
        private void AnnotationEdit_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                switch ((sender as Button).Tag as string)
                {
                    #region annotation function change
                    case "Text_Bold":
                        // Each click toggles between bold and normal; the italic case below
                        // toggles the same way.
                        this.annotationTextBox.FontWeight = this.annotationTextBox.FontWeight.Equals(FontWeights.Bold) ? FontWeights.Normal : FontWeights.Bold;
                        break;
                    case "Text_Italic":
                        this.annotationTextBox.FontStyle = this.annotationTextBox.FontStyle.Equals(FontStyles.Italic) ? FontStyles.Normal : FontStyles.Italic;
                        break;
                    case "Text_Font":
                        {
                            // Shows or hides the annotation together with its adorner, while the
                            // formatting buttons are made visible on every click, even when
                            // hiding.
                            if (bShowTextBox)
                            {
                                this.adornerAnnotationLayer.Visibility = Visibility.Hidden;
                                this.annotationTextBox.Visibility = Visibility.Hidden;
                                bShowTextBox = false;
                            }
                            else
                            {
                                this.adornerAnnotationLayer.Visibility = Visibility.Visible;
                                this.annotationTextBox.Visibility = Visibility.Visible;
                                bShowTextBox = true;
                            }

                            BoldButton.Visibility = System.Windows.Visibility.Visible;
                            ItalicButton.Visibility = System.Windows.Visibility.Visible;
                            ColorButton.Visibility = System.Windows.Visibility.Visible;
                            ChooseFontSize.Visibility = System.Windows.Visibility.Visible;
                        }
                        break;
                    case "Text_Color":
                        {
                            // The WinForms colour is copied channel by channel, alpha included,
                            // into a WPF Color for the text brush.
                            var colorDialog = new System.Windows.Forms.ColorDialog();
                            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                SolidColorBrush s = new SolidColorBrush();
                                Color scol = new Color();
                                scol.A = colorDialog.Color.A;
                                scol.R = colorDialog.Color.R;
                                scol.G = colorDialog.Color.G;
                                scol.B = colorDialog.Color.B;
                                s.Color = scol;
                                this.annotationTextBox.Foreground = s;
                            }
                            break;
                        }
                    case "Text_Underline":
                        {
                            break;
                        }
                    #endregion


                }
            }
        }

        /// <summary>
        /// Lets the borderless window be dragged by a left-button press anywhere that a child
        /// control does not handle.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
