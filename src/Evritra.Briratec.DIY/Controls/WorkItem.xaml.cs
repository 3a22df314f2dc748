/*
 * Implements a canvas item that wraps a cloned ComponentEntity, draws input and output connector
 * stubs, and can host a SpreadContainer with extra output stubs when the component has an
 * extension popup. A constructor clones the component through LoadData, which builds the
 * SpreadContainer if needed. The Loaded handler then wires the stubs to this item, sets their
 * visibility and tooltips, and fits the popup outline. Mouse handlers maintain the selection set
 * kept by the parent WorkaroundCanvas, nudge the item on press and release, and raise it in
 * z-order. Connection queries and removal walk the input stub, the output stub and the extension
 * stubs together, and the ConnectionState property acts as a one-shot trigger for refreshing
 * connector tooltips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.Interfaces;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.Entity;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Windows.Threading;
using Evritra.Briratec.Common;
using System.Windows.Media;
using Evritra.Briratec.DIY.Cache;

namespace Evritra.Briratec.DIY.Controls
{
    /// <summary>
    /// WorkItem.xaml 的交互逻辑
    /// </summary>
    public partial class WorkItem : ISelectableComponent, ISpreadUnitEventWarrantor
    {
        /// <summary>
        /// Shared by both public constructors: InitializeComponent must run before Initalize,
        /// because Initalize attaches handlers to named XAML elements such as item_CloseButton.
        /// </summary>
        private WorkItem()
        {
            InitializeComponent();
            Initalize();

        }

        /// <summary>
        /// Creates a new item: it gets a fresh GUID identity and a clone of the given component,
        /// with no saved spread-unit data.
        /// </summary>
        public WorkItem(ComponentEntity component)
            : this()
        {
            this.ComponentID = System.Guid.NewGuid().ToString();
            LoadData(component);
        }

        /// <summary>
        /// Restores an item from saved state: the identity comes from the saved value, and the
        /// component template is looked up in the cache by name. Saved EntityData, when present, is
        /// passed on to the SpreadContainer.
        /// </summary>
        public WorkItem(WorkItemValue value)
            : this()
        {
            this.ComponentID = value.ComponentID;
            ComponentEntity component = CacheHelper.ComponentsCache[value.ComponentName];
            if (value.EntityData != null)
            {
                LoadData(component, value.EntityData);
            }
            else
            {
                LoadData(component);
            }
        }

        #region Properties

        /// <summary>
        /// Used as a trigger rather than as stored state. OnConnectionChanged resets the value to
        /// NoAction after acting, so setting Connect twice in a row raises the callback both times.
        /// </summary>
        public static readonly DependencyProperty ConnectionStateProperty = DependencyProperty.Register("ConnectionState",
            typeof(ConnectionType), typeof(WorkItem),
            new FrameworkPropertyMetadata(ConnectionType.NoAction, FrameworkPropertyMetadataOptions.AffectsRender, OnConnectionChanged));

        public ConnectionType ConnectionState
        {
            get { return (ConnectionType)base.GetValue(ConnectionStateProperty); }
            set { base.SetValue(ConnectionStateProperty, value); }
        }

        /// <summary>
        /// 鼠标进入时的效果以及鼠标离开时的效果
        /// </summary>
        private void Initalize()
        {
            // Fixed size taken from application-wide constants, so every work item has the same
            // footprint on the canvas.
            this.Width = DIYApplication.ITEMWIDTHSIZE;
            this.Height = DIYApplication.ITEMHEIGHTSIZE;
            // These handlers read Component, which is assigned later in LoadData. They only run
            // after construction has finished, so Component is set by the time they fire.
            // SpreadContainer exists only when HasExtentionPopup is true, which is why each access
            // to it is guarded.
            this.MouseEnter += ((s, e) =>
            {
                InputConnectorStub.SetConnectorStubBackground(ConnectorType.Normal);
                OutputConnectorStub.SetConnectorStubBackground(ConnectorType.Normal);

                if (Component.HasExtentionPopup)
                {
                    this.SpreadContainer.HighLightOutputConnectorStub(true);
                }
            });

            this.MouseLeave += ((s, e) =>
            {
                InputConnectorStub.SetConnectorStubBackground(ConnectorType.Null);
                OutputConnectorStub.SetConnectorStubBackground(ConnectorType.Null);
                if (Component.HasExtentionPopup)
                {
                    this.SpreadContainer.HighLightOutputConnectorStub(false);
                }
            });

            this.Loaded += new RoutedEventHandler(this.WorkItem_Loaded);
            this.item_CloseButton.Click += ((s, e) =>
                {
                    this.Remove();
                });
            // Toggles the popup: the stored IsExtentionPopup flag is flipped first, and then the
            // matching collapse or expand animation runs on the container.
            this.item_ExtentionButton.Click += ((s, e) =>
                {
                    if (Component.IsExtentionPopup)
                    {
                        Component.IsExtentionPopup = false;
                        SpreadContainer.CollapseAnimation();
                    }
                    else
                    {
                        Component.IsExtentionPopup = true;
                        SpreadContainer.ExtentionAnimation();
                    }
                });
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="component"></param>
        private void LoadData(ComponentEntity component)
        {
            this.LoadData(component, null);
        }

        /// <summary>
        /// Clones the component so that edits to this item do not touch the cached template it came
        /// from. The clone becomes the data context for the bindings in mainGrid. With an extension
        /// popup, a SpreadContainer is built, added to popupControl and given entityData, which is
        /// null for a new item.
        /// </summary>
        private void LoadData(ComponentEntity component, SpreadUnitEntitiesBase entityData)
        {
            object obj = component.Clone();
            Component = obj as ComponentEntity;
            mainGrid.DataContext = Component;
            if (Component.HasExtentionPopup)
            {
                SpreadContainer = new SpreadContainer(this, Component);
                SpreadContainer.ParentWorkItem = this;
                popupControl.Children.Add(SpreadContainer);
                this.SpreadContainer.AddSpreadUnit(entityData);
            }
        }


        /// <summary>
        /// Runs once the template is applied. It links the drag thumb and the connector stubs back
        /// to this item, which later connection code relies on through ParentWorkItem. Any failure
        /// is rethrown as a generic exception with a fixed message, and the original exception is
        /// not kept.
        /// </summary>
        private void WorkItem_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.item_DragThumb.WorkItem = this;
            }
            catch (Exception)
            {
                throw new Exception("Can not find item_DragThumb's template");
            }
            try
            {
                InputConnectorStub.ParentWorkItem = this;
                InputConnectorStub.ConnectorFunction = ConnectorFunction.Input;
                OutputConnectorStub.ParentWorkItem = this;
                // The main output stub gets SerialIndex -1, which keeps it apart from any indexed
                // stubs.
                OutputConnectorStub.SerialIndex = -1;
                OutputConnectorStub.ConnectorFunction = ConnectorFunction.Output;
                Item_InputConnectorDecorator.Visibility = Component.InputConnectorVisible ? Visibility.Visible : Visibility.Collapsed;
                Item_OutputConnectorDecorator.Visibility = Component.OutputConnectorVisible ? Visibility.Visible : Visibility.Collapsed;

                // Connector tooltips appear only when the global IsToolTip setting is on and the
                // matching connector is visible.
                if (Constants.MainSettings.IsToolTip)
                {
                    InputConnectorToolTip.Visibility = Component.InputConnectorVisible ? Visibility.Visible : Visibility.Collapsed;
                    OutputConnectorToolTip.Visibility = Component.OutputConnectorVisible ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    InputConnectorToolTip.Visibility = Visibility.Collapsed;
                    OutputConnectorToolTip.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
                throw new Exception("Can not find connector");
            }

            if (this.Component.HasExtentionPopup)
            {
                this.item_ExtentionButton.Visibility = Visibility.Visible;
                // The outline work is queued on the container's dispatcher instead of running
                // inside the Loaded handler. It builds one geometry from the container's and this
                // item's ActualWidth/ActualHeight plus 20, and uses that geometry for both the
                // clip and the border. The border is orange for Do elements and white for all
                // others.
                this.SpreadContainer.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var geometry = GeometryCalculator.CalculateInflexedBounds(SpreadContainer.ActualWidth, SpreadContainer.ActualHeight, this.ActualWidth, this.ActualHeight, 20);
                    if (geometry != null)
                    {
                        this.SpreadContainer.polySegmentClip.Clear();
                        this.SpreadContainer.polySegmentClip.AddGeometry(geometry);
                        this.SpreadContainer.polySegmentBorder.Geometry = geometry;
                        this.SpreadContainer.polySegmentBorderPen.Brush = Component.ElementType == ElementType.Do ? Brushes.Orange : Brushes.White;
                    }
                }));
                
                
                // Only the first extension stub gets a label. Its top is the stub's Y converted to
                // this item's coordinates and raised by 18. For example, a stub at Y 300 on an
                // item whose Top is 200 gives a label top of 300 - 200 - 18 = 82. The label is
                // added to ConnectorToolTipWrap only when tooltips are enabled, and it is tagged
                // "ExtToolTip".
                var stub = this.OutputExtentionConnectorStubList.FirstOrDefault();
                if (stub != null)
                {
                    var label = new Label() 
                    { 
                        Style = FindResource("OutputConnectorToolTipStyle") as Style, 
                        Content = LanguageResourceHelper.RetrieveValue("Builder_WorkSpace_WorkItemOutLineTip"), 
                        Tag = "ExtToolTip" 
                    };
                    Canvas.SetLeft(label, this.SpreadContainer.ActualWidth);
                    Canvas.SetTop(label, stub.Position.Y - Canvas.GetTop(this) - 18);
                    if (Constants.MainSettings.IsToolTip)
                    {
                        ConnectorToolTipWrap.Children.Add(label);
                    }
                }
            }
        }

        /// <summary>
        /// Turns on a hover tooltip for a stub. It shows for 7000 ms, uses a 2000 ms between-show
        /// delay, has no drop shadow, and is placed at the given side and vertical offset. The
        /// style comes from application resources.
        /// </summary>
        private static void SetToolTipService(ConnectorStub stub, System.Windows.Controls.Primitives.PlacementMode placement, double offset, string content)
        {
            ToolTipService.SetShowDuration(stub, 7000);
            ToolTipService.SetBetweenShowDelay(stub, 2000);
            ToolTipService.SetHasDropShadow(stub, false);
            ToolTipService.SetShowOnDisabled(stub, false);
            ToolTipService.SetIsEnabled(stub,true);
            ToolTipService.SetVerticalOffset(stub, offset);
            ToolTipService.SetPlacement(stub, placement);
            stub.ToolTip = new ToolTip()
            {
                Style = System.Windows.Application.Current.FindResource("ConnectorToolTipStyle") as Style,
                Content = content
            };
        }

        /// <summary>
        /// This overload only disables the stub's tooltip service. It leaves any existing ToolTip
        /// object on the stub in place.
        /// </summary>
        private static void SetToolTipService(ConnectorStub stub)
        {
            ToolTipService.SetIsEnabled(stub, false);
        }

        #endregion

        #region 连线事件响应

        /// <summary>
        /// Returns true as soon as the input stub, the output stub or any extension stub has at
        /// least one connection. An item with no SpreadContainer contributes an empty extension
        /// list.
        /// </summary>
        private static bool IsExistConnection(DependencyObject d)
        {
            WorkItem param = d as WorkItem;
            if (param.InputConnectorStub.Connections.Count > 0 || param.OutputConnectorStub.Connections.Count > 0)
            {
                return true;
            }
            foreach (var stub in param.OutputExtentionConnectorStubList)
            {
                if (stub.Connections.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// NoAction returns at once, which also absorbs the re-entrant call caused by the reset at
        /// the end. First, every static label in ConnectorToolTipWrap is collapsed. On Connect,
        /// each unconnected stub gets a hover tooltip and connected extension stubs get theirs
        /// disabled. On Cancel or Reconnect, tooltips on all visible stubs are disabled.
        /// </summary>
        private static void OnConnectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConnectionType connectionType = (ConnectionType)e.NewValue;
            if (connectionType == ConnectionType.NoAction)
            {
                return;
            }
            var param = d as WorkItem;

            foreach (var item in param.ConnectorToolTipWrap.Children)
            {
                (item as UIElement).Visibility = Visibility.Collapsed;
            }

            if (connectionType == ConnectionType.Connect)
            {
                    // Only free stubs are labelled. For example, an item whose input is already
                    // connected but whose output is free gets only the Exit tooltip on its output
                    // stub.
                    if (param.InputConnectorStub.Connections.Count == 0)
                    {
                        SetToolTipService(param.InputConnectorStub, System.Windows.Controls.Primitives.PlacementMode.Left, -5, LanguageResourceHelper.RetrieveValue("Builder_Component_Entrance"));
                    }
                    if (param.OutputConnectorStub.Connections.Count == 0)
                    {
                        SetToolTipService(param.OutputConnectorStub, System.Windows.Controls.Primitives.PlacementMode.Right, -5, LanguageResourceHelper.RetrieveValue("Builder_Component_Exit"));
                    }
                    foreach (var stub in param.OutputExtentionConnectorStubList)
                    {
                        if (stub.Connections.Count == 0)
                        {
                            SetToolTipService(stub, System.Windows.Controls.Primitives.PlacementMode.Right, 0, LanguageResourceHelper.RetrieveValue("Builder_Component_Exit"));
                        }
                        else
                        {
                            SetToolTipService(stub);
                        }
                    }
            }

            if (connectionType == ConnectionType.Cancel || connectionType == ConnectionType.Reconnect)
            {
                    if (param.Component.InputConnectorVisible)
                    {
                        SetToolTipService(param.InputConnectorStub);
                    }
                    if (param.Component.OutputConnectorVisible)
                    {
                        SetToolTipService(param.OutputConnectorStub);
                    }
                    if (param.Component.HasExtentionPopup)
                    {
                        foreach (var stub in param.OutputExtentionConnectorStubList)
                        {
                            SetToolTipService(stub);
                        }
                    }
            }

            // Resetting to NoAction makes the next Connect, Cancel or Reconnect a real value
            // change, so the callback fires again.
            param.ConnectionState = ConnectionType.NoAction;
        }
        #endregion

        #region IWorkItem 成员

        public string ComponentID
        {
            get;
            set;
        }

        public ComponentEntity Component
        {
            get;
            set;
        }

        /// <summary>
        /// Left and Top read and write the Canvas attached properties. They return NaN when the
        /// item has never been positioned.
        /// </summary>
        public double Left
        {
            get { return Canvas.GetLeft(this); }
            set { Canvas.SetLeft(this, value); }
        }
        public double Top
        {
            get { return Canvas.GetTop(this); }
            set { Canvas.SetTop(this, value); }
        }

        /// <summary>
        /// Uses the logical Parent and is null when the item is not hosted directly in a
        /// WorkaroundCanvas. OnPreviewMouseDown uses the visual parent instead.
        /// </summary>
        private WorkaroundCanvas WorkaroundCanvas
        {
            get { return this.Parent as WorkaroundCanvas; }
        }

        public SpreadContainer SpreadContainer
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// 响应事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // The selection list lives on the hosting canvas, so nothing happens when the visual
            // parent is not a WorkaroundCanvas.
            WorkaroundCanvas workaroundCanvas = System.Windows.Media.VisualTreeHelper.GetParent(this) as WorkaroundCanvas;
            if (workaroundCanvas != null)
            {
                // With Ctrl or Shift held, the click toggles only this item in or out of the
                // selection. Without a modifier, an unselected item replaces the whole selection.
                // An item that is already selected leaves the current multi-selection as it is.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                {
                    if (this.IsSelected)
                    {
                        this.IsSelected = false;
                        workaroundCanvas.SelectedItems.Remove(this);
                    }
                    else
                    {
                        this.IsSelected = true;
                        workaroundCanvas.SelectedItems.Add(this);
                    }
                }
                else
                {
                    if (!this.IsSelected)
                    {
                        foreach (ISelectableComponent workitem in workaroundCanvas.SelectedItems)
                        {
                            workitem.IsSelected = false;
                        }
                        workaroundCanvas.SelectedItems.Clear();
                        this.IsSelected = true;
                        workaroundCanvas.SelectedItems.Add(this);
                    }
                }
            }
            // Leaving the event unhandled lets it keep routing, so the drag thumb and child
            // controls still receive the press.
            e.Handled = false;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // Presses on the rectangles named PreviewRectangleFillStyle or MenuRectangleFillStyle
            // are ignored here: neither the selection flag nor the nudge animation is applied.
            var rect = e.OriginalSource as System.Windows.Shapes.Rectangle;
            if (rect != null)
                if (rect.Name.Equals("PreviewRectangleFillStyle") || rect.Name.Equals("MenuRectangleFillStyle"))
                    return;
            // Clears the application-wide IsAllowSelect flag while the button is down. The
            // matching release handler sets it back to true.
            SetAllowSelect(false);
            ExecuteStoryboard(e, -5);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            var rect = e.OriginalSource as System.Windows.Shapes.Rectangle;
            if (rect != null)
                if (rect.Name.Equals("PreviewRectangleFillStyle") || rect.Name.Equals("MenuRectangleFillStyle"))
                    return;
            SetAllowSelect(true);
            ExecuteStoryboard(e, 5);

            // Each release raises a shared counter, so the most recently released item sits on
            // top. For example, a counter at 7 becomes 8 and this item gets z-index 8.
            Panel.SetZIndex(this, ++DIYApplication.ItemIndex);
        }

        public bool IsSelected
        {
            get { return (bool)base.GetValue(IsSelectedProperty); }
            set { base.SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
            typeof(bool), typeof(WorkItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange, OnSelectionChanged));

        /// <summary>
        /// A selected item gets a soft drop shadow, white for Wait elements and orange otherwise,
        /// and the menu's delete command is enabled. Deselection removes the shadow and disables
        /// delete. This means deselecting any single item turns delete off, even if other items are
        /// still selected.
        /// </summary>
        public static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var workItem = d as WorkItem;
            if ((bool)e.NewValue)
            {
                var bitmapEffect = new DropShadowEffect()
                {
                    BlurRadius = 6,
                    ShadowDepth = 0,
                    Opacity = 0.9
                };
                if (workItem.Component.ElementType == ElementType.Wait) 
                {
                    bitmapEffect.Color = System.Windows.Media.Colors.White;
                }
                else
                {
                    bitmapEffect.Color = System.Windows.Media.Colors.Orange;
                }
                workItem.item_Grid.Effect = bitmapEffect;
                MenuItemCollectionController.EnableDelete();
            }
            else
            {
                workItem.item_Grid.Effect = null;
                MenuItemCollectionController.DisableDelete();
            }
        }
        #region Connector & WorkItem
        public bool HasDualConnectionWith(WorkItem workItem)
        {
            return GetDualConnectionWith(workItem) != null;
        }

        /// <summary>
        /// Looks for a stub on this item that is paired with a stub on theOther. Extension stubs
        /// are checked first, then the input stub, then the output stub. The connection for the
        /// first matching pair is returned, or null when there is none.
        /// </summary>
        public DualConnection GetDualConnectionWith(WorkItem theOther)
        {
            foreach (var oecs in OutputExtentionConnectorStubList)
            {
                foreach (var pairOecs in oecs.PairConnectorStubs)
                {
                    if (pairOecs.ParentWorkItem == theOther)
                    {
                        return oecs.FindConnectionWith(pairOecs);
                    }
                }
            }

            foreach (var pairIcs in InputConnectorStub.PairConnectorStubs)
            {
                if (pairIcs.ParentWorkItem == theOther)
                {
                    return InputConnectorStub.FindConnectionWith(pairIcs);
                }
            }

            foreach (var pairOcs in OutputConnectorStub.PairConnectorStubs)
            {
                if (pairOcs.ParentWorkItem == theOther)
                {
                    return OutputConnectorStub.FindConnectionWith(pairOcs);
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every item reachable downstream through the output and extension stubs, then
        /// checks whether workItem is among them.
        /// </summary>
        public bool HasHeaderTailRelationshipWith(WorkItem workItem)
        {
            var headerTailSet = new List<WorkItem>();
            HasHeaderTailRelationshipWithInternal(headerTailSet, this);
            bool bRet = headerTailSet.Contains(workItem);
            return bRet;
        }
        /// <summary>
        /// Depth-first walk: each paired item is added and then searched recursively. An item
        /// reachable by several paths is added once per path, which does not affect the Contains
        /// test in the caller.
        /// </summary>
        private static void HasHeaderTailRelationshipWithInternal(ICollection<WorkItem> workItemList, WorkItem testingWorkItem)
        {
            var connectors = new System.Collections.Generic.List<ConnectorStub>();
            connectors.AddRange(testingWorkItem.OutputExtentionConnectorStubList);
            connectors.Add(testingWorkItem.OutputConnectorStub);

            foreach (var connector in connectors)
            {
                foreach (var pair in connector.PairConnectorStubs)
                {
                    workItemList.Add(pair.ParentWorkItem);

                    HasHeaderTailRelationshipWithInternal(workItemList, pair.ParentWorkItem);
                }
            }
        }
        /// <summary>
        /// 命中测试可连线情况下的另一连接器应为：input CS 的另一个不属于自身的 input CS，即 input connector输入连接器，而不是单元中的输出连接器输出连接器
        /// </summary>
        /// <param name="startConnectorStub"></param>
        /// <param name="theOther"></param>
        /// <returns></returns>
        public ConnectorFunction? HitTestExpectedConnectableWith(ConnectorStub startConnectorStub, WorkItem theOther)
        {
            if (startConnectorStub.ConnectorFunction == ConnectorFunction.Input)
            {
                return ConnectorFunction.Output;
            }
            else
            {
                return ConnectorFunction.Input;
            }
        }
        /// <summary>
        /// 是否已经建立了连接。
        /// </summary>
        public bool HasConnection
        {
            get
            {
                if (InputConnectorStub.Connections.Count > 0)
                {
                    return true;
                }
                if (OutputConnectorStub.Connections.Count > 0)
                {
                    return true;
                }

                foreach (var oecs in OutputExtentionConnectorStubList)
                {
                    if (oecs.Connections.Count > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

        #region Connector1

        /// <summary>
        /// Switches the stub between the Normal and Null backgrounds, the same pair the mouse enter
        /// and leave handlers use.
        /// </summary>
        public void HighLightInputConnectorStub(bool highLight)
        {
            if (highLight)
            {
                this.InputConnectorStub.SetConnectorStubBackground(ConnectorType.Normal);
            }
            else
            {
                this.InputConnectorStub.SetConnectorStubBackground(ConnectorType.Null);
            }
        }

        /// <summary>
        /// Also highlights the SpreadContainer's stubs when the item has an extension popup.
        /// </summary>
        public void HighLightOutputConnectorStub(bool highLight)
        {
            if (highLight)
            {
                this.OutputConnectorStub.SetConnectorStubBackground(ConnectorType.Normal);
            }
            else
            {
                this.OutputConnectorStub.SetConnectorStubBackground(ConnectorType.Null);
            }
            if (Component.HasExtentionPopup)
            {
                this.SpreadContainer.HighLightOutputConnectorStub(highLight);
            }
        }
        /// <summary>
        /// Without a SpreadContainer, a new empty list is returned on each call, so callers can
        /// iterate safely but anything they add to it is not kept.
        /// </summary>
        public List<ConnectorStub> OutputExtentionConnectorStubList
        {
            get
            {
                if (this.SpreadContainer != null)
                    return this.SpreadContainer.ConnectorStubList;
                else
                    return new List<ConnectorStub>();
            }
        }

        /// <summary>
        /// Null when there is no SpreadContainer, otherwise the container's continueConnectorStub.
        /// </summary>
        public ConnectorStub ContinueConnectorStub
        {
            get
            {
                return this.SpreadContainer == null ? null : this.SpreadContainer.continueConnectorStub;
            }
        }

        /// <summary>
        /// 测试是否拥有某ConnectorStub。
        /// </summary>
        public bool OwnsConnectorStub(ConnectorStub connectorStub)
        {
            if (connectorStub == InputConnectorStub || connectorStub == OutputConnectorStub)
            {
                return true;
            }
            if (Component.HasExtentionPopup)
            {
                foreach (var oecs in this.SpreadContainer.ConnectorStubList)
                {
                    if (connectorStub == oecs)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region DeleteAnimation
        private void Remove()
        {
            // Delegates removal to the parent canvas, passing true. This requires the item to be
            // hosted in a WorkaroundCanvas.
            this.WorkaroundCanvas.RemoveComponent(this, true);
        }
        /// <summary>
        /// Each loop works on a ToArray snapshot, so announcing removals does not iterate the live
        /// Connections collection. For each connection, the far end is whichever of Source or Sink
        /// this item does not own, and it is passed to AnnounceToBeRemoved. With an extension popup
        /// only the container's stubs are processed after the input stub; otherwise the main output
        /// stub is.
        /// </summary>
        public void RemoveWorkItemConnection()//删除连接
        {
            foreach (DualConnection conn in InputConnectorStub.Connections.ToArray())
            {
                var theOtherStub = OwnsConnectorStub(conn.Source) ? conn.Sink : conn.Source;
                conn.AnnounceToBeRemoved(theOtherStub);
            }

            if (Component.HasExtentionPopup)
            {
                foreach (var oecs in this.SpreadContainer.ConnectorStubList)
                {
                    foreach (DualConnection conn in oecs.Connections.ToArray())
                    {
                        var theOtherStub = OwnsConnectorStub(conn.Source) ? conn.Sink : conn.Source;
                        conn.AnnounceToBeRemoved(theOtherStub);
                    }
                }
            }
            else
            {
                foreach (DualConnection conn in OutputConnectorStub.Connections.ToArray())
                {
                    var theOtherStub = OwnsConnectorStub(conn.Source) ? conn.Sink : conn.Source;
                    conn.AnnounceToBeRemoved(theOtherStub);
                }
            }
        }
        #endregion

        private void SetAllowSelect(bool isAllow)
        {
            DIYApplication.IsAllowSelect = isAllow;
        }

        /// <summary>
        /// Only presses on a Rectangle or the DragThumb animate. Top and Left both shift by the
        /// offset over 50 ms, composed with any running animation. A press (-5) followed by a
        /// release (+5) leaves the item where it started.
        /// </summary>
        private void ExecuteStoryboard(MouseButtonEventArgs e, double offset)
        {
            var original = e.OriginalSource as UIElement;
            if (original is System.Windows.Shapes.Rectangle || original is DragThumb)
            {
                var animation = new System.Windows.Media.Animation.DoubleAnimation()
                {
                    By = offset,
                    SpeedRatio = 1,
                    AutoReverse = false,
                    Duration = new Duration(TimeSpan.FromMilliseconds(50))
                };
                this.BeginAnimation(Canvas.TopProperty, animation, System.Windows.Media.Animation.HandoffBehavior.Compose);
                this.BeginAnimation(Canvas.LeftProperty, animation, System.Windows.Media.Animation.HandoffBehavior.Compose);
            }
        }
        #region ISpreadUnitEventWarrantor 成员

        /// <summary>
        /// Forwards the warrantor notification to every spread unit in the container. Items without
        /// an extension popup ignore it.
        /// </summary>
        public void DoWarrantorResponse(ConnectorStub connectorStub)
        {
            if (Component.HasExtentionPopup)
            {
                foreach (var su in this.SpreadContainer.SpreadUnitList)
                {
                    su.DoWarrantorResponse(connectorStub);
                }
            }
        }

        /// <summary>
        /// Same fan-out as DoWarrantorResponse, for the escaped case.
        /// </summary>
        public void DoWhenWarranteeEscaped(ConnectorStub connectorStub)
        {
            if (Component.HasExtentionPopup)
            {
                foreach (var su in this.SpreadContainer.SpreadUnitList)
                {
                    su.DoWhenWarranteeEscaped(connectorStub);
                }
            }
        }

        #endregion
    }


}
