/*
 * Spread unit whose entity data holds a folder path. Once loaded, it wires the btnAttach button in
 * the attachContent template to a folder browser. A confirmed choice stores the selected path as
 * the entity data and calls FireWarranteeAction with the unit's stub.
 */
using Evritra.Briratec.DIY.SpreadControlls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// LightSensorUnit.xaml 的交互逻辑
    /// </summary>
    public partial class LightSensorUnit : SpreadUnitBase
    {
        #region Constructor

        public LightSensorUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            // Gives the base class the stub named in this control's markup.
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;

            this.Loaded += AutoPhotoUnit_Loaded;
        }

        void AutoPhotoUnit_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = attachContent.Template.FindName("btnAttach", attachContent) as System.Windows.Controls.Button;
            // FindName returns null until the template is applied; the handler then stays attached
            // and tries again on the next Loaded. Once the button is found, the handler detaches,
            // so the Click handler is added only once.
            if (btn == null)
                return;
            this.Loaded -= AutoPhotoUnit_Loaded;

            btn.Click += (s, args) => {
                FolderBrowserDialog fb = new FolderBrowserDialog();
                System.Windows.Forms.DialogResult isOk = fb.ShowDialog();
                // A cancelled dialog leaves the entity data unchanged, and the dialog is disposed
                // either way.
                if (isOk == System.Windows.Forms.DialogResult.OK)
                {
                    SpreadUnitEntity.EntityData = fb.SelectedPath;
                    FireWarranteeAction(ConnectorStub);
                }
                fb.Dispose();
            };
        }

        public string AttachContent
        {
            get
            {
                // Returns null when the content is not a string.
                return this.attachContent.Content as string;
            }
        }
        #endregion
    }
}
