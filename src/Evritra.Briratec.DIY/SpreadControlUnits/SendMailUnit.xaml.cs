#region using
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.DeskTop.Common;
using Evritra.Briratec.DeskTop.Common.Utilities;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Evritra.Briratec.Entity.Enums;

#endregion
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for SendMailUnit.xaml
    /// </summary>
    public partial class SendMailUnit : SpreadUnitBase
    {
        /// <summary>
        /// This holds the stub from the last DoWarrantorResponse and becomes null once
        /// DoWhenWarranteeEscaped runs, meaning no upstream unit is linked.
        /// </summary>
        private ConnectorStub _receivedConnectorStubParam;
        public SendMailEntity Entity;

        public SendMailUnit(SpreadContainer parentContainer, SendMailEntity sendMailEntity)
            : base(parentContainer, sendMailEntity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.Entity = sendMailEntity;
            // Only a non-empty name is made into a path under the temp folder, e.g. "a.png"
            // becomes TempFilePath\a.png. Path.Combine returns an already rooted value unchanged.
            if (sendMailEntity.AttchmentLocation != string.Empty)
            {
                sendMailEntity.AttchmentLocation = System.IO.Path.Combine(CommonPath.TempFilePath, sendMailEntity.AttchmentLocation);
            }

            this.containerGrid.DataContext = this.Entity;
            this.chbGetAttachmentFromUpwardWorkItem.Click += new RoutedEventHandler(chbGetAttachmentFromUpwardWorkItem_Click);
            this.Loaded += new RoutedEventHandler((s,e) =>
            {
                // Removing before adding keeps one subscription if Loaded is raised again.
                this.btnAttach.Click -= new RoutedEventHandler(btnAttach_Click);
                this.btnAttach.Click += new RoutedEventHandler(btnAttach_Click);
                SetBtnAttachIsEnable();

            });
        }

        private void btnAttach_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openfile = new OpenFileDialog();

            if (openfile.ShowDialog() == true)
            {
                // A true result accepts the file. False shows the size message and keeps the
                // previous attachment.
                bool isUploadFileLengthInvalid=FileSystemHelper.CheckFileSize(openfile.FileName);
                if(isUploadFileLengthInvalid)
                {
                    this.Entity.AttchmentLocation = openfile.FileName;
                }
                else
                {
                    // This is only the number shown in the message.
                    decimal size = 10m;
                    PromptMessageWindow customMessageWindow = new PromptMessageWindow(string.Format(LanguageResourceHelper.RetrieveValue("Builder_Upload_Failed_MaxFileLength"), size), PromptMessageMode.Yes);
                    customMessageWindow.ShowDialog();
                }
            }
            else
            {
                // Cancelling the dialog clears any chosen attachment.
                this.Entity.AttchmentLocation = "";
            }
           
        }

        private void chbGetAttachmentFromUpwardWorkItem_Click(object sender, RoutedEventArgs e)
        {
            SetBtnAttachIsEnable();
        }

        private void SetBtnAttachIsEnable()
        {
            // IsChecked.Value throws for an indeterminate box, so the checkbox must stay
            // two-state.
            if (this.chbGetAttachmentFromUpwardWorkItem.IsChecked.Value)
            {
                UpdatedMailAttachmentParameters();
                this.btnAttach.IsEnabled = false;
                this.borderText.Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                this.borderButton.Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
            }
            else
            {
                this.btnAttach.IsEnabled = true;
                this.borderText.Background = Brushes.White;
                this.borderButton.Background = Brushes.White;
            }
        }

        public override void DoWarrantorResponse(ConnectorStub connectorStub)
        {
            _receivedConnectorStubParam = connectorStub;
            UpdatedMailAttachmentParameters();           
        }

        /// <summary>
        /// This copies only when the box is checked and a stub is held. Only AutoPhotoUnit and
        /// PlaySoundUnit supply text; other units leave attachContent unchanged.
        /// </summary>
        private void UpdatedMailAttachmentParameters()
        {
            if (chbGetAttachmentFromUpwardWorkItem.IsChecked.Value && _receivedConnectorStubParam != null
                && _receivedConnectorStubParam.ParentUnitBase != null)
            {
                if (_receivedConnectorStubParam.ParentUnitBase is AutoPhotoUnit)
                {
                    attachContent.Content = ((AutoPhotoUnit) _receivedConnectorStubParam.ParentUnitBase).AttachContent;
                    
                }
                else if (_receivedConnectorStubParam.ParentUnitBase is PlaySoundUnit)
                {
                    attachContent.Content = ((PlaySoundUnit) _receivedConnectorStubParam.ParentUnitBase).AttachContent;
                }
            }
        }

        /// <summary>
        /// After this, checkbox clicks copy nothing, and text already copied stays.
        /// </summary>
        public override void DoWhenWarranteeEscaped(ConnectorStub connectorStub)
        {
            _receivedConnectorStubParam = null;
        }
    }
}
