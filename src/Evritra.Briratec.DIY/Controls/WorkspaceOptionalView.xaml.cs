/*
 * A workspace control shows a three-item menu, and a click on an item is routed by its text to
 * import, export or restore-default actions. A toggle button slides the menu grid up or down with
 * storyboard resources, with _states tracking which way it went, and moving the mouse out of the
 * panel slides it back down. Import asks for a .diy file and a confirmation, then raises
 * ImportItemClick with the chosen path. Restore-default asks for confirmation and raises
 * ResumeDefaultItemClick for host code to handle.
 */
using Evritra.Briratec.Common;
using Evritra.Briratec.DeskTop.Common;
using Evritra.Briratec.DIYBusiness.Entity;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Evritra.Briratec.DIY.Controls
{
    /// <summary>
    /// WorkspaceOptionalView.xaml 的交互逻辑
    /// </summary>
    public partial class WorkspaceOptionalView : UserControl
    {
        #region 变量
        /// <summary>
        /// True while the menu is up (after gridUp); both the toggle click and mouse-leave read and
        /// reset it.
        /// </summary>
        private bool _states = false;
        #endregion
        public WorkspaceOptionalView()
        {
            InitializeComponent();
            DisplayList();
        }

        private void DisplayList() 
        {
            // These titles double as command keys: ListBoxItem_MouseDown switches on these exact
            // strings, so renaming one here without its case leaves that item inert.
            var data = new List<NavbarEntity>()
            {
                new NavbarEntity(){ Title="导入"},
                new NavbarEntity(){Title="导出"},
                new NavbarEntity(){Title="恢复默认"}
            };

            this.list.ItemsSource = data;
        }

        private void Optional_Click(object sender, RoutedEventArgs e)
        {
            Storyboard mybd;
            if (_states)
            {
                _states = false;
                mybd = (Storyboard)FindResource("gridDown");
            }
            else
            {
                // The grid is made visible before gridUp begins so the upward animation plays on a
                // shown element; the hide branch does not touch Visibility here.
                this.menuGrid.Visibility = System.Windows.Visibility.Visible;
                _states = true;
                mybd = (Storyboard)FindResource("gridUp");
            }

            // Passing this as the containing object lets the storyboard resolve target names
            // inside this control.
            mybd.Begin(this);
        }

        public event EventHandler<CustomEventArgs<string>> ImportItemClick;
        public event EventHandler ResumeDefaultItemClick;

        #region 用户操作方法

        private void Import()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "DIY Files (*.DIY)|*.diy";
            // ShowDialog returns bool?, so comparing to true treats both cancel (false) and null
            // as no selection.
            if (openFileDialog.ShowDialog()==true)
            {
                string path = openFileDialog.FileName;
                PromptMessageWindow window = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_ImportPrompt"), PromptMessageMode.Button_Prompt_Done_Cancel);
                if (window.ShowDialog() == true)
                {
                    // Fires only after both the file dialog and the prompt are confirmed; with no
                    // subscriber the path is dropped.
                    if (ImportItemClick != null)
                    {
                        ImportItemClick(this, new CustomEventArgs<string>(path));
                    }
                }
            }             
        }

        private void Export()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "DIY Files (*.DIY)|*.diy";
            if (saveFileDialog.ShowDialog() == true)
            {
                string path = saveFileDialog.FileName;
            }            
        }

        private void ResumeDefault()
        {
            PromptMessageWindow window = new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_DefaultOperation"), PromptMessageMode.Button_Prompt_OK_Cancel);
            if (window.ShowDialog() == true)
            {
                if (ResumeDefaultItemClick != null)
                {
                    ResumeDefaultItemClick(this, new EventArgs());
                }
            }  
        }

        #endregion

        private void ListBoxItem_MouseDown(object sender, EventArgs e)
        {
            TextBlock block = sender as TextBlock;
            // A title matching none of the cases does nothing.
            switch (block.Text)
            {
                case "导入":
                    Import();
                    break;
                case "导出":
                    Export();
                    break;
                case "恢复默认":
                    ResumeDefault();
                    break;                
            }
        }

        private void StackPanel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Storyboard mybd = new Storyboard();
            // If the menu is already down, the new empty Storyboard is begun and nothing animates;
            // only an open menu gets gridDown and _states cleared.
            if (_states)
            {
                _states = false;
                mybd = (Storyboard)FindResource("gridDown");
            }
            mybd.Begin(this);
        }
    }
}
