/*
 * Deletes a work item from the canvas as an undoable command and restores its links on undo.
 * Execute first records, in the list field, the neighbouring components and which stubs joined
 * them. It then announces the item's connections for removal, saves its position, and takes the
 * item out of the canvas, its item list and the selection. Undo puts the item back at the saved
 * position, selected and on top, raises the registered event, and only then rebuilds connections
 * from the recorded list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Evritra.Briratec.DIY.Controls;

namespace Evritra.Briratec.DIY.Commands
{
    public class RemoveWorkItemCommand : IActionCommand
    {
        /// <summary>
        /// Kept between Execute and Undo and never cleared; the ComponentID check below keeps at
        /// most one entry per neighbouring component.
        /// </summary>
        private List<DependentWorkItem> list = new List<DependentWorkItem>();
        public WorkItem WorkItem { get; set; }
        public WorkaroundCanvas Aroundcanvas { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }

        #region IActionCommand 成员

        public void Execute()
        {
            RemoveConnection();
            Left = Canvas.GetLeft(WorkItem);
            Top = Canvas.GetTop(WorkItem);
            Aroundcanvas.Children.Remove(WorkItem);
            Aroundcanvas.WorkItemList.Remove(WorkItem);
            if (Aroundcanvas.SelectedItems.Contains(WorkItem))
            {
                Aroundcanvas.SelectedItems.Remove(WorkItem);
            }
            RoutedEventArgs doubleClickEvent = new RoutedEventArgs(WorkaroundCanvas.ComponentRemovedEvent, WorkItem);
            Aroundcanvas.RaiseEvent(doubleClickEvent);
        }           
      

        private void RemoveConnection()
        {
            #region 获取delete元素的相关连接
            // Outgoing links from the main output stub. ItemStubIndex -1 marks that the removed
            // item was the source, and ConnectorStubIndex keeps the far stub's SerialIndex.
            foreach (ConnectorStub stub in WorkItem.OutputConnectorStub.PairConnectorStubs)
            {
                DependentWorkItem item = new DependentWorkItem();
                item.ConnectorStubIndex = stub.SerialIndex;
                item.DependenceItem = stub.ParentWorkItem;
                item.ItemStubIndex = -1;

                // Adds only when the component has no entry yet. Every add makes the count 1, so
                // it never reaches 2, and a second link to the same component through any stub is
                // not recorded.
                if (list.Where(i => i.DependenceItem.ComponentID == item.DependenceItem.ComponentID).Count() != 1)
                {
                    list.Add(item);
                }
            }
            // Links from extension output stubs store the extension's own SerialIndex in
            // ItemStubIndex. CreateConnection later uses it as an index into
            // OutputExtentionConnectorStubList.
            WorkItem.OutputExtentionConnectorStubList.ForEach(m =>
                {
                    foreach (var stub in m.PairConnectorStubs)
                    {
                        DependentWorkItem item = new DependentWorkItem();
                        item.ConnectorStubIndex = stub.SerialIndex;
                        item.DependenceItem = stub.ParentWorkItem;
                        item.ItemStubIndex = m.SerialIndex;
                        if (list.Where(i => i.DependenceItem.ComponentID == item.DependenceItem.ComponentID).Count() != 1)
                        {
                            list.Add(item);
                        }
                    }
                });

            // Incoming links get ItemStubIndex -10. The far end is whichever stub the item does
            // not own, and CreateConnection reads its SerialIndex as -1 for output, -2 for
            // continue, or 0 and above for an extension index. ToArray copies the connections so
            // the loop does not enumerate the live collection while each one is announced for
            // removal.
            foreach (var item in WorkItem.InputConnectorStub.Connections.ToArray())
            {
                ConnectorStub outputSink = null;
                if (WorkItem.OwnsConnectorStub(item.Source))
                {
                    outputSink = item.Sink;
                }
                else
                {
                    outputSink = item.Source;
                }
                DependentWorkItem dependent = new DependentWorkItem();
                dependent.ConnectorStubIndex = outputSink.SerialIndex;
                dependent.DependenceItem = outputSink.ParentWorkItem;
                dependent.ItemStubIndex = -10;

                if (list.Where(i => i.DependenceItem.ComponentID == dependent.DependenceItem.ComponentID).Count() != 1)
                {
                    list.Add(dependent);

                }

                ConnectorStub inputSink = (WorkItem.OwnsConnectorStub(item.Source) ? item.Sink : item.Source);
                item.AnnounceToBeRemoved(inputSink);
            }

            #endregion
            #region 清除删除组件的自身相关连接
            // Items with an extension popup lose the connections on every stub of their
            // SpreadContainer. Otherwise only the main output stub's connections go, the input
            // ones having been handled above.
            if (WorkItem.Component.HasExtentionPopup)
            {
                foreach (var stubitemfordel in WorkItem.SpreadContainer.ConnectorStubList)
                {
                    foreach (var connection in stubitemfordel.Connections.ToArray())
                    {
                        var s = (WorkItem.OwnsConnectorStub(connection.Source) ? connection.Sink : connection.Source);
                        connection.AnnounceToBeRemoved(s);
                    }
                }
            }
            else
            {
                foreach (var item in WorkItem.OutputConnectorStub.Connections.ToArray())
                {
                    ConnectorStub inputSink = (WorkItem.OwnsConnectorStub(item.Source) ? item.Sink : item.Source);
                    item.AnnounceToBeRemoved(inputSink);
                }
            }
            #endregion
        }

        public void Undo()
        {
            Panel.SetZIndex(WorkItem, ++DIYApplication.ItemIndex);
            Canvas.SetLeft(WorkItem, Left);
            Canvas.SetTop(WorkItem, Top);
            Aroundcanvas.Children.Add(WorkItem);
            Aroundcanvas.WorkItemList.Add(WorkItem);
            Aroundcanvas.SelectedItems.Add(WorkItem);
            RoutedEventArgs doubleClickEvent = new RoutedEventArgs(WorkaroundCanvas.ComponentRegistedEvent, WorkItem);
            Aroundcanvas.RaiseEvent(doubleClickEvent);
            // Connections are rebuilt only after the item is back in the canvas lists, and only to
            // dependents still present in WorkItemList, so a neighbour deleted in the meantime is
            // skipped.
            CreateConnection();
        }

        private void CreateConnection()
        {
            foreach (DependentWorkItem item in list.Where(i => Aroundcanvas.WorkItemList.Contains(i.DependenceItem)))
            {
                // Example: ItemStubIndex -10 with ConnectorStubIndex 2 reconnects the neighbour's
                // third extension output stub to this item's input. ItemStubIndex 1 reconnects
                // this item's second extension stub to the neighbour's input.
                if (item.ItemStubIndex == -10)
                {
                    if (item.ConnectorStubIndex == -1)
                    {
                        WorkspaceHelper.AddConnection(item.DependenceItem.OutputConnectorStub, WorkItem.InputConnectorStub, Aroundcanvas);
                    }
                    if (item.ConnectorStubIndex == -2)
                    {
                        WorkspaceHelper.AddConnection(item.DependenceItem.ContinueConnectorStub, WorkItem.InputConnectorStub, Aroundcanvas);
                    }
                    if (item.ConnectorStubIndex >= 0)
                    {
                        WorkspaceHelper.AddConnection(item.DependenceItem.OutputExtentionConnectorStubList[item.ConnectorStubIndex], WorkItem.InputConnectorStub, Aroundcanvas);
                    }
                }
                else if (item.ItemStubIndex == -1)
                {
                    WorkspaceHelper.AddConnection(WorkItem.OutputConnectorStub, item.DependenceItem.InputConnectorStub, Aroundcanvas);
                }
                else if (item.ItemStubIndex == -2)
                {
                    WorkspaceHelper.AddConnection(WorkItem.ContinueConnectorStub, item.DependenceItem.InputConnectorStub, Aroundcanvas);
                }
                else if (item.ItemStubIndex >= 0)
                {
                    WorkspaceHelper.AddConnection(WorkItem.OutputExtentionConnectorStubList[item.ItemStubIndex], item.DependenceItem.InputConnectorStub, Aroundcanvas);
                }
            }
        }
        #endregion

    }


    /// <summary>
    /// One recorded link: the neighbouring item, the SerialIndex of its stub, and which stub on the
    /// removed item took part, using the codes read in CreateConnection.
    /// </summary>
    public class DependentWorkItem
    {
        public WorkItem DependenceItem { get; set; }
        public int ConnectorStubIndex { get; set; }
        public int ItemStubIndex { get; set; }
    }
}
