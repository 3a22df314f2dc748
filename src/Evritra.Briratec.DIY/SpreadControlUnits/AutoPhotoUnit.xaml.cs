#region using
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion
namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for AutoPhotoUnit.xaml
    /// </summary>
    public partial class AutoPhotoUnit : SpreadUnitBase
    {
        public AutoPhotoUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            // Bindings inside containerGrid read from the unit's entity.
            this.containerGrid.DataContext = this.SpreadUnitEntity;
            
            Loaded += new RoutedEventHandler(AutoPhotoUnit_Loaded);
        }

        void AutoPhotoUnit_Loaded(object sender, RoutedEventArgs e)
        {
            // btnAttach is part of attachContent's template, so it can only be found once the
            // template is applied. If the template has no such part, no handler is attached.
            var button = attachContent.Template.FindName("btnAttach", attachContent) as Button;
            if (button == null) return;

            // Removing before adding keeps a single subscription if Loaded is raised more than
            // once.
            button.Click -= btnControl_Click;
            button.Click += btnControl_Click;
        }


        void btnControl_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog openDig = new System.Windows.Forms.FolderBrowserDialog();

            openDig.RootFolder = Environment.SpecialFolder.MyComputer;
            System.Windows.Forms.DialogResult result = openDig.ShowDialog();
            // Cancelling leaves EntityData unchanged and notifies nothing.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                SpreadUnitEntity.EntityData = openDig.SelectedPath;
                //Move focus to next element.
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // This runs only after EntityData holds the new folder path.
                FireWarranteeAction(this.ConnectorStub);
            }
            openDig.Dispose();
        }

        /// <summary>
        /// This is null when the content is not a string. SendMailUnit reads it to copy the
        /// attachment shown here.
        /// </summary>
        public string AttachContent
        {
            get { return attachContent.Content as string; }
        }
    }
}
