/*
 * Canvas unit that lets the user attach a .wav or .mp3 file and stores the chosen path as the unit
 * entity's data. The constructor shows the entity's current data in attachContent. Wiring waits
 * for Loaded because the attach button lives in attachContent's template and is looked up by name
 * there. A click opens a file dialog. A file that passes FileSystemHelper.CheckFileSize replaces
 * both the displayed content and the entity data, and FireWarranteeAction is then called with the
 * connector stub; any other file only produces a warning.
 */
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    using Microsoft.Win32;
    using System.Windows;
    using System.Windows.Controls;
    using Evritra.Briratec.DIY.SpreadControlls;
    using Evritra.Briratec.DeskTop.Common.Utilities;
    using Evritra.Briratec.Entity;
    using Evritra.Briratec.DeskTop.Common;
    using Evritra.Briratec.Entity.Enums;
    using Evritra.Briratec.Common;

    /// <summary>
    /// Sound Unit.
    /// </summary>
    public partial class PlaySoundUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySoundUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">Parent Container.</param>
        /// <param name="entityData">Entity Data.</param>
        public PlaySoundUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            this.InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.attachContent.Content = entityData.EntityData;
            Loaded += new System.Windows.RoutedEventHandler(this.PlaySoundUnit_Loaded);
        }

        /// <summary>
        /// Hooks the attach button once the unit is loaded.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        
        private void PlaySoundUnit_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // If the template holds no button named "btnAttach", the method returns and no click
            // handler is attached.
            var btnAttach = attachContent.Template.FindName("btnAttach", attachContent) as Button;
            if (btnAttach == null)
            {
                return;
            }
            // Removing the handler before adding it keeps exactly one handler even if Loaded is
            // raised more than once.
            btnAttach.Click -= btnControl_Click;
            btnAttach.Click += btnControl_Click;
        }
        /// <summary>
        /// Open file browse Dlg
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>

        private void btnControl_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenFileDialog dlgFileBrowser = new OpenFileDialog();
            dlgFileBrowser.Filter = "Music Files (*.wav,*.mp3)|*.wav;*.mp3";
            // ShowDialog returns a nullable bool; a cancelled dialog gives false and leaves
            // everything unchanged.
            if ((bool)dlgFileBrowser.ShowDialog())
            {
                bool isFileExceedMax = FileSystemHelper.CheckFileSize(dlgFileBrowser.FileName);
                if (isFileExceedMax)
                {
                    attachContent.Content = dlgFileBrowser.FileName;
                    this.SpreadUnitEntity.EntityData = dlgFileBrowser.FileName;
                    this.FireWarranteeAction(this.ConnectorStub);

                }
                else
                {
                    // The localized message is formatted with the decimal value 10 in its first
                    // placeholder.
                    new PromptMessageWindow(string.Format(LanguageResourceHelper.RetrieveValue("Builder_Upload_Failed_MaxFileLength"), 10m), PromptMessageMode.Warning).ShowDialog();
                }
            }

        }
        /// <summary>
        /// Get the "AttachContent" property.  
        /// </summary>
        /// <value>The attach content.</value>
        public string AttachContent
        {
            get
            {
                // Returns null when the content is not a string.
                return this.attachContent.Content as string;
            }
        }
    }
}
