using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evritra.Briratec.Common;
using Evritra.Briratec.DIY.Cache;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIYBusiness.Entity;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The DIY main view: the toolbox, the canvas, its edit menu, the options and Save.
    /// </summary>
    public partial class WndDIYMain : UserControl
    {
        private readonly List<ComponentGroupView> groupViews = new List<ComponentGroupView>();
        private Point pastePoint;

        public WndDIYMain()
        {
            // the styles and strings the module's code finds with FindResource
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/Evritra.Briratec.DIY;component/Evritra.Briratec.DIY/Themes/DIYResources.xaml")
            });
            InitializeComponent();

            MenuItemCollectionController.List = new List<NavbarEntity>
            {
                new NavbarEntity() { Title = "Undo", Type = EditMenuItem.Undo, IsEnable = true },
                new NavbarEntity() { Title = "Redo", Type = EditMenuItem.Redo, IsEnable = true },
                new NavbarEntity() { Title = "Cut", Type = EditMenuItem.Cut, IsEnable = true },
                new NavbarEntity() { Title = "Copy", Type = EditMenuItem.Copy, IsEnable = true },
                new NavbarEntity() { Title = "Paste", Type = EditMenuItem.Paste, IsEnable = true },
                new NavbarEntity() { Title = "Delete", Type = EditMenuItem.Delete, IsEnable = false }
            };
            this.workaroundCanvas.ContextMenu.ItemsSource = MenuItemCollectionController.List;

            this.optionalView.ImportItemClick += (s, e) =>
            {
                this.Clear(false);
                this.Open(e.Data);
            };
            this.optionalView.ResumeDefaultItemClick += (s, e) => this.Clear(false);

            this.LoadToolbox();
        }

        /// <summary>
        /// Gets or sets the project being edited (null until it is opened or saved).
        /// </summary>
        public DownloadedSoftware Software { get; set; }

        /// <summary>
        /// Empties the canvas and the history.
        /// </summary>
        /// <param name="isPrompt">Whether to ask the user first; every caller passes false, having asked already
        ///     (WorkspaceOptionalView asks before import and resume-default).</param>
        /// <returns>true: the canvas is emptied.</returns>
        public bool Clear(bool isPrompt)
        {
            foreach (ISelectableComponent item in this.workaroundCanvas.SelectedItems)
            {
                item.IsSelected = false;
            }
            this.workaroundCanvas.SelectedItems.Clear();
            this.workaroundCanvas.ClearWorkaround();
            HistoryManager.Clear();
            return true;
        }

        /// <summary>
        /// Opens a project file into the canvas.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        public void Open(string projectPath)
        {
            this.workaroundCanvas.InitializWorkaround(projectPath);
        }

        /// <summary>
        /// Shows or hides the module.
        /// </summary>
        /// <param name="isShow">if set to <c>true</c> the module is shown.</param>
        public void ShowModule(bool isShow)
        {
            this.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        #region Toolbox

        /// <summary>
        /// Builds one ComponentGroupView per component group, holding the components whose Groups name it.
        /// </summary>
        private void LoadToolbox()
        {
            foreach (ComponentGroup componentGroup in CacheHelper.ComponentsGroup)
            {
                ComponentGroupView view = new ComponentGroupView();
                view.HeaderName = componentGroup.GroupName;
                view.IconImageSourcePath = componentGroup.IconImagePath;
                view.ItemsSource = (from component in CacheHelper.ComponentsCache.Values
                                    where component.ComponentGroup.Contains(componentGroup.GroupName)
                                    select new DragElementExt() { Component = component, Source = component.WorkItemBackGround, ToolTip = component.ComponentItem.ToolTip }).ToList();
                view.GetComponentGroupView();
                this.toolboxPanel.Children.Add(view);

                if (view.ItemsSource.Count > 0)
                {
                    // the ToolboxItems exist once the toolbox is laid out; the first call blocks all and marks
                    // the items whose software is absent, the second allows the others
                    Toolbox toolbox = view.ToolBox;
                    toolbox.Loaded += (s, e) =>
                    {
                        toolbox.ShowAllToolboxItems(false);
                        toolbox.ShowAllToolboxItems(true);
                    };
                    this.groupViews.Add(view);
                }
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (ComponentGroupView view in this.groupViews)
            {
                if (string.IsNullOrEmpty(this.txtSearch.Text))
                {
                    view.ToolBox.ShowAllToolboxItems(true);
                }
                else
                {
                    string[] names = view.ToolBox.FindToolboxItems(this.txtSearch.Text).Select(i => i.Component.ComponentItem.ComponentName).ToArray();
                    view.ToolBox.ShowToolboxItem(names, true);
                }
            }
        }

        #endregion

        #region Edit menu

        private void workaroundCanvas_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this.pastePoint = Mouse.GetPosition(this.workaroundCanvas);
        }

        private void EditMenuItem_Click(object sender, RoutedEventArgs e)
        {
            NavbarEntity entity = (sender as MenuItem).DataContext as NavbarEntity;
            List<WorkItem> selected = this.workaroundCanvas.SelectedWorkItems.Cast<WorkItem>().ToList();
            switch (entity.Type)
            {
                case EditMenuItem.Undo:
                    HistoryManager.Undo();
                    break;
                case EditMenuItem.Redo:
                    HistoryManager.Redo();
                    break;
                case EditMenuItem.Cut:
                    this.Cut(selected);
                    break;
                case EditMenuItem.Copy:
                    if (selected.Count > 0)
                    {
                        this.workaroundCanvas.WorkItemListInMemory = WorkspaceHelper.CreateWorkItemValueList(selected).Clone();
                    }
                    break;
                case EditMenuItem.Paste:
                    this.Paste();
                    break;
                case EditMenuItem.Delete:
                    foreach (WorkItem item in selected)
                    {
                        item.IsSelected = false;
                        this.workaroundCanvas.RemoveComponent(item, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Keeps the selection in memory and removes it from the canvas.
        /// </summary>
        private void Cut(List<WorkItem> selected)
        {
            if (selected.Count == 0)
            {
                return;
            }
            List<WorkItemValue> list = WorkspaceHelper.CreateWorkItemValueList(selected);
            this.workaroundCanvas.WorkItemListInMemory = list.Clone();
            foreach (WorkItem item in selected)
            {
                item.IsSelected = false;
            }
            IActionCommand command = new CutCommand() { List = list, AroundCanvas = this.workaroundCanvas };
            command.Execute();
            HistoryManager.RegisterCommand(command);
        }

        /// <summary>
        /// Places a copy of the items in memory at the paste point.
        /// </summary>
        private void Paste()
        {
            if (this.workaroundCanvas.WorkItemListInMemory.Count == 0)
            {
                return;
            }
            // PasteCommand moves and renumbers the list it gets, so each paste gets its own copy
            IActionCommand command = new PasteCommand(this.workaroundCanvas.WorkItemListInMemory.Clone(), this.pastePoint.X, this.pastePoint.Y) { AroundCanvas = this.workaroundCanvas };
            command.Execute();
            HistoryManager.RegisterCommand(command);
        }

        #endregion

        #region Save

        /// <summary>
        /// Asks for the project's name and icon, then writes the project file, its attachments and its action script.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveWindow window = new SaveWindow(false) { DownloadSoftware = this.Software, Owner = Window.GetWindow(this) };
            if (window.ShowDialog() == true)
            {
                DownloadedSoftware software = window.DownloadSoftware;
                List<WorkItemValue> items = WorkspaceHelper.CreateWorkItemValueList(this.workaroundCanvas.WorkItemList);
                XMLDataHelper.SaveUserWorkaroundXML(items, software.ProjectPath);
                WorkspaceHelper.SaveWorkItemAttachment(items, new List<FileInfo>());
                IDIYBusiness business = new DIYBusinessManager();
                business.ApplyActionScript(items, Path.ChangeExtension(software.ProjectPath, ".xml"));
                this.Software = software;
            }
        }

        #endregion
    }
}
