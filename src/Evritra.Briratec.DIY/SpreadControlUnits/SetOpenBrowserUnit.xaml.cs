using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for SetOpenBrowserUnit.xaml
    /// </summary>
    public partial class SetOpenBrowserUnit : SpreadUnitBase
    {
        public SetOpenBrowserUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.SpreadUnitEntity = entity;
            this.containerGrid.DataContext = this.SpreadUnitEntity;
            this.Loaded += new RoutedEventHandler(AutoPhotoUnit_Loaded);
        }

        void AutoPhotoUnit_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnAttach.Click -= new RoutedEventHandler(btnAttach_Click);
            this.btnAttach.Click += new RoutedEventHandler(btnAttach_Click);
        }
        private void btnAttach_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if ((bool)ofd.ShowDialog())
            {
                this.SpreadUnitEntity.EntityData = ofd.FileName;
                this.FireWarranteeAction(ConnectorStub);
            }
        }

    }
}
