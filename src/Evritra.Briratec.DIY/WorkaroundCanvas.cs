/*
 * Provides a surface where work items are dropped, selected, connected, saved and rebuilt. Adding,
 * removing and connecting each build a command, execute it at once and, if asked, register it with
 * HistoryManager. WorkItemList and SelectedItems are the shared state read by the queries, the
 * clear and the commit. Loading rebuilds XML item values recursively and defers each connection
 * until items are loaded. Committing walks the graph from triggers and from unconnected actions
 * into flat value lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.Common;


namespace Evritra.Briratec.DIY
{
    public class WorkaroundCanvas : Canvas
    {
        /// <summary>
        /// Both events bubble so ancestors can listen; the names registered with EventManager
        /// differ from the field names, and handlers attach through the ComponentRegisted and
        /// ComponentRemoved wrappers.
        /// </summary>
        public static readonly RoutedEvent ComponentRegistedEvent = EventManager.RegisterRoutedEvent("RegisterComponent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WorkaroundCanvas));

        /// <summary>
        /// ClearWorkaround raises this once per removed work item, with the item as the event
        /// source.
        /// </summary>
        public static readonly RoutedEvent ComponentRemovedEvent = EventManager.RegisterRoutedEvent("RemoveComponentForWorkItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WorkaroundCanvas));
        public WorkaroundCanvas()
            : base()
        {
            // Without AllowDrop, WPF delivers no drop events to this panel and OnDrop would never
            // run.
            this.AllowDrop = true;
            this.InitializWorkaround();
        }

        #region RoutedEvent

        public event RoutedEventHandler ComponentRegisted
        {
            add { AddHandler(ComponentRegistedEvent, value); }
            remove { RemoveHandler(ComponentRegistedEvent, value); }
        }

        public event RoutedEventHandler ComponentRemoved
        {
            add { AddHandler(ComponentRemovedEvent, value); }
            remove { RemoveHandler(ComponentRemovedEvent, value); }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a press on the bare canvas counts; a press on a child has that child as Source
            // and leaves the selection alone.
            if (e.Source == this)
            {
                this.selectionStartPoint = new Point?(e.GetPosition(this));
                foreach (ISelectableComponent item in this.SelectedItems)
                {
                    item.IsSelected = false;
                }
                // The foreach above went through the SelectedItems getter, which creates the list
                // when missing, so the field is non-null here.
                this.selectedItems.Clear();
                e.Handled = true;
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            DragElementExt element = e.Data.GetData(typeof(DragElementExt)) as DragElementExt;
            if (element != null)
            {
                WorkItem workItem = new WorkItem(element.Component);
                Point p = e.GetPosition(this);                
                // Centres the item on the drop point, clamped at zero: a drop at (30, 100) of an
                // 80 by 40 item gives left max(0, 30 - 40) = 0 and top 100 - 20 = 80.
                this.AddComponent(workItem, Math.Max(0, p.X - workItem.Width / 2), Math.Max(0, p.Y - workItem.Height / 2), true);

                foreach (ISelectableComponent item in this.SelectedItems)
                {
                    item.IsSelected = false;
                }
                // After a drop, the new item becomes the only selected item.
                this.SelectedItems.Clear();
                workItem.IsSelected = true;
                this.SelectedItems.Add(workItem);
                e.Handled = true;
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Unlike the base Canvas, which reports no size of its own, this returns the
            // children's right and bottom extent plus a margin, so a parent can scroll or size to
            // fit them.
            Size size = new Size();
            foreach (UIElement item in this.Children)
            {
                double left = Canvas.GetLeft(item);
                double top = Canvas.GetTop(item);
                // Canvas.GetLeft() returns NaN if Canvas.LeftProperty has not been set.
                // Do not include NaN values in the Canvas' cumulative size.        
                left = double.IsNaN(left) ? 0 : left;
                top = double.IsNaN(top) ? 0 : top;
                item.Measure(constraint);
                Size desiredSize = item.DesiredSize;
                if (!double.IsNaN(desiredSize.Width) && !double.IsNaN(desiredSize.Height))
                {
                    // Example: a child at Left 50 with no Top and a desired 100 by 30 gives 150 by
                    // 30, then 160 by 40 after the margin; an empty canvas measures 10 by 10.
                    size.Width = Math.Max(size.Width, left + desiredSize.Width);
                    size.Height = Math.Max(size.Height, top + desiredSize.Height);
                }
            }
            // add a little extra space on the right and bottom
            size.Width += 10;
            size.Height += 10;
            return size;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Releasing the left button ends the rubber-band selection, so a later move without a
            // press draws nothing.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                this.selectionStartPoint = null;
            }
            if (this.selectionStartPoint != null)
            {
                // While the button stays held after a bare-canvas press, each move adds a new
                // SelectionAdorner anchored at the press point; nothing is added without an
                // adorner layer.
                AdornerLayer itemsControlAdorner = AdornerLayer.GetAdornerLayer(this);
                if (itemsControlAdorner != null)
                {
                    SelectionAdorner adorner = new SelectionAdorner(this, this.selectionStartPoint);
                    if (adorner != null)
                    {
                        itemsControlAdorner.Add(adorner);
                    }
                }
            }
            // Every move is marked handled, whether or not a selection is in progress.
            e.Handled = true;
        }       
        #endregion
        
        #region Public Methods

        public void AddComponent(WorkItem item, double left, double top, bool isRecordToHistory)
        {
            // The command runs immediately; the flag only decides whether it is also registered,
            // and loading from XML passes false.
            IActionCommand command = new AddWorkItemCommand() { Left = left, Top = top, Aroundcanvas = this, WorkItem = item };
            command.Execute();
            if (isRecordToHistory)
            {
                HistoryManager.RegisterCommand(command);
            }
        }

        public IActionCommand RemoveComponent(string componentID)
        {
            // SingleOrDefault gives null when no item has the ID, making this return null, and
            // throws InvalidOperationException when two or more share it.
            WorkItem item = this.WorkItemList.SingleOrDefault(i => i.ComponentID == componentID);
            if (item == null) return null;
            // This overload never records history; the returned command lets the caller register
            // it.
            return this.RemoveComponent(item, false);
        }

        public IActionCommand RemoveComponent(WorkItem item, bool isRecordHistory)
        {
            // The item's current position is captured into the command before it executes.
            IActionCommand command = new RemoveWorkItemCommand() { Left = item.Left, Top = item.Top, Aroundcanvas = this, WorkItem = item };
            command.Execute();
            if (isRecordHistory)
            {
                HistoryManager.RegisterCommand(command);
            }
            return command;
        }

        public void AddConnection(ConnectorStub sourceConnectorStub, ConnectorStub sinkConnectorStub, bool isRecordToHistory)
        {
            IActionCommand command = new AddConnectionCommand() { DesignerCanvas = this, SinkConnectorStub = sinkConnectorStub, SourceConnectorStub = sourceConnectorStub };
            command.Execute();
            if (isRecordToHistory)
            {
                HistoryManager.RegisterCommand(command);
            }
        }
        #endregion

        #region Properties
        public bool IsWorkaroundEmpty
        {
            // Counts all visual children rather than WorkItemList, so any child element makes the
            // canvas non-empty.
            get { return (this.Children.Count <= 0); }
        }
        public bool IsOnlyExistAction
        {
            get
            {
                // TrueForAll returns true for an empty list, so this and IsOnlyExistTrigger are
                // both true when no work items exist.
                return this.WorkItemList.TrueForAll(i => (i.Component.ElementType == ElementType.Action));
            }
        }
        public bool IsOnlyExistTrigger
        {
            get
            {
                return this.WorkItemList.TrueForAll(i => (i.Component.ElementType == ElementType.Trigger));
            }
        }

        public List<WorkItem> WorkItemList { get; set; }
        public IEnumerable<ISelectableComponent> SelectedWorkItems
        {
            get
            {
                // Deferred query: each enumeration re-reads SelectedItems, so later selection
                // changes show up.
                IEnumerable<ISelectableComponent> workItemList = this.SelectedItems.Where(item => item is WorkItem);
                return workItemList;
            }
        }
       
        /// <summary>
        /// Reset to an empty list by every InitializWorkaround call; nothing else here reads or
        /// writes it.
        /// </summary>
        public List<WorkItemValue> WorkItemListInMemory;
        /// <summary>
        /// Backs SelectionStartPoint only; the mouse handlers use the separate selectionStartPoint
        /// field.
        /// </summary>
        private Nullable<Point> startPoint = null;
        public Nullable<Point> SelectionStartPoint
        {
            get { return this.startPoint; }
            set { this.startPoint = value; }
        }
        private List<ISelectableComponent > selectedItems;
        public List<ISelectableComponent> SelectedItems
        {
            get
            {
                // Created on first access, and again after a null is assigned through the setter.
                if (this.selectedItems == null)
                {                    
                    this.selectedItems = new List<ISelectableComponent>();
                }
                return this.selectedItems;
            }
            set { this.selectedItems = value; }
        }
        private Nullable<Point> selectionStartPoint = null;
        #endregion

        /// <summary>
        /// Initializes the wokrpsace.
        /// </summary>
        public void InitializWorkaround()
        {
            // WorkItemList is cleared in place when it exists, so other holders of that list see
            // it emptied; Children are left to ClearWorkaround.
            this.WorkItemListInMemory = new List<WorkItemValue>();
            if (this.WorkItemList != null)
            {
                this.WorkItemList.Clear();
            }
            else
            {
                this.WorkItemList = new List<WorkItem>();
            }
        }

        /// <summary>
        /// Initializes the wokrpsace.
        /// </summary>
        /// <param name="path">The path.</param>
        public void InitializWorkaround(string path)
        {
            this.InitializWorkaround();
            List<WorkItemValue> workItemValueList = XMLDataHelper.LoadUserWorkaroundXML(path);
            WorkspaceHelper.UpdateWorkItemAttachment(workItemValueList);            
            // Top-level values get a null parent, so they are created without an incoming
            // connection and the -1 index goes unused for them.
            CreateWorkItemByItemValue(null, workItemValueList, -1);
        }

       
        /// <summary>
        /// Clears the workaround.
        /// </summary>
        public void ClearWorkaround()
        {
            // Each item's connections are removed before it leaves Children; the final
            // Children.Clear also drops any remaining non-item children.
            foreach (var item in this.WorkItemList)
            {
                item.RemoveWorkItemConnection();
                this.Children.Remove(item);
                this.RaiseEvent(new RoutedEventArgs(WorkaroundCanvas.ComponentRemovedEvent, item));
            }
            this.WorkItemList.Clear();
            this.Children.Clear();
        }
        #region Commit

        /// <summary>
        /// Commits the workaround.
        /// output by 3 lists
        /// </summary>        
        /// <param name="triggers1">The items reached from the triggers without a function</param>
        /// <param name="triggers2">The items reached from the triggers with a function</param>
        /// <param name="allitems">All of the items.</param>
        public void CommitWorkaround(out List<WorkItemValue> triggers1, out List<WorkItemValue> triggers2, out List<WorkItemValue> allitems)
        {
            triggers1 = new List<WorkItemValue>();
            triggers2 = new List<WorkItemValue>();
            allitems = new List<WorkItemValue>();
            // These deferred queries run inside the loops below. Triggers split on whether their
            // component has a Function, and actions with no incoming connection are extra roots.
            IEnumerable<WorkItem> triggerList = (from i in this.WorkItemList where i.Component.ElementType == ElementType.Trigger select i);
            IEnumerable<WorkItem> nonFunctionTriggerList = (from i in triggerList where i.Component.Function == null select i);
            IEnumerable<WorkItem> functionTriggerList = (from i in triggerList where (i.Component.Function != null) select i);
            IEnumerable<WorkItem> onlyActionList = from i in this.WorkItemList where i.Component.ElementType == ElementType.Action select i;
            IEnumerable<WorkItem> allActionWithoutInput = from i in onlyActionList
                                                          where i.InputConnectorStub.Connections.Count<=0                                                         
                                                          select i;
            
            // Each root fills a fresh list that is appended in order, so allitems holds
            // non-function trigger results, then function trigger results, then unconnected action
            // results; items that are neither triggers nor actions are never roots.
            foreach (var trigger in nonFunctionTriggerList)
            {
                List<WorkItemValue> items = new List<WorkItemValue>();
                WorkspaceHelper.TraversingComponent(trigger, items, this.WorkItemList);
                triggers1.AddRange(items);
                allitems.AddRange(items);
            }

            foreach (var trigger in functionTriggerList)
            {
                List<WorkItemValue> items = new List<WorkItemValue>();
                WorkspaceHelper.TraversingComponent(trigger, items, this.WorkItemList);
                triggers2.AddRange(items);
                allitems.AddRange(items);
            }

            foreach (var actionitem in allActionWithoutInput)
            {
                List<WorkItemValue> items = new List<WorkItemValue>();
                // Action traversals go only into allitems, not into either trigger list.
                WorkspaceHelper.TraversingComponent(actionitem, items, this.WorkItemList);                
                allitems.AddRange(items);
            }

        }

        #endregion
        #region Load XML Methods
        #region Create ComponentItem 
        /// <summary>
        /// Creates the work item by XML (Recursive).
        /// </summary>
        /// <param name="item">The parent work item.</param>
        /// <param name="list">The item values.</param>
        /// <param name="index">The connector stub index.</param>
        public void CreateWorkItemByItemValue(WorkItem item, List<WorkItemValue> list, int index)
        {            
            foreach (var value in list)
            {
                // SingleOrDefault throws if two existing items already share the ID.
                WorkItem findedItem = this.WorkItemList.SingleOrDefault(i => i.ComponentID == value.ComponentID);
                //item is exists
                if (findedItem != null)
                {
                    // An existing ComponentID creates no second item: an IsMultiple component
                    // gains one more spread unit holding the value's EntityData unless the value's
                    // ConnectorStubIndex is -2, and otherwise the existing item is reused as it
                    // is.
                    if (findedItem.Component.IsMultiple)
                    {
                        if (value.ConnectorStubIndex != -2)
                        {
                            findedItem.SpreadContainer.AddSpreadUnit(value.EntityData);
                        }                        
                    }
                }
                else
                {
                    //create item                    
                    findedItem = new WorkItem(value);
                    this.AddComponent(findedItem, value.Left, value.Top, false);
                }
                //add sub item
                CreateWorkItemByItemValue(findedItem, value.WorkItemList, value.ConnectorStubIndex);               
                //do connection
                if (item != null)
                {
                    // The item may not be loaded yet, so the connection is handed to
                    // InvokeWhenLoaded with parent, child and index.
                    findedItem.InvokeWhenLoaded(new Action<WorkItem, WorkItem, int>(DoConnectionAsync), item, findedItem, index);
                }
            }
        }
        /// <summary>
        /// Do the connection for work item by index.
        /// </summary>
        /// <param name="from">from.</param>
        /// <param name="to">to.</param>
        /// <param name="index">The index.</param>
        private void DoConnectionAsync(WorkItem from, WorkItem to, int index)
        {
            // Nothing connects unless both items are loaded. Index -1 selects the output stub, -2
            // the continue stub, and 0 to Count - 1 an extension stub, so index 1 on an item with
            // two extension stubs uses the second; any other value connects nothing, and no
            // history is recorded.
            if (from.IsLoaded && to.IsLoaded)
            {
                if (index == -1)
                {
                    this.AddConnection(from.OutputConnectorStub, to.InputConnectorStub, false) ;
                }
                else if (index == -2)
                {
                    this.AddConnection(from.ContinueConnectorStub, to.InputConnectorStub, false);
                }
                else
                {
                    if (index >= 0 && index < from.OutputExtentionConnectorStubList.Count)
                    {
                        this.AddConnection(from.OutputExtentionConnectorStubList[index], to.InputConnectorStub, false);
                    }
                }
            }           
        }
        #endregion
        public bool IsOnlyContainSpecifiedItems(string[] componentNames)
        {
            foreach (var item in this.WorkItemList)
            {
                // Compares enum names with ordinal string equality, so case matters; an empty
                // canvas returns true, and names A and B against types A then C return false at C.
                bool isContain = componentNames.Contains(item.Component.ComponentType.ToString());
                if (!isContain)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }    
}
