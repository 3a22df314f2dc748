/*
 * Adds a work item to the canvas as an undoable command. Execute places the item at Left/Top on
 * top of the stacking order, registers it in the canvas lists and raises the registered event.
 * Undo takes it off again and raises the removed event.
 */
using Evritra.Briratec.DIY.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Evritra.Briratec.DIY.Commands
{
    public class AddWorkItemCommand : IActionCommand
    {
        public WorkItem WorkItem { get; set; }
        public WorkaroundCanvas Aroundcanvas { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        

        #region IActionCommand 成员

        public void Execute()
        {
            AddWorkItem();
        }

        public void Undo()
        {
            RemoveWorkItem();
        }

        #endregion

        /// <summary>
        /// Increments the shared DIYApplication.ItemIndex before using it, so each added item gets
        /// a higher z-index than any item placed before it.
        /// </summary>
        private void AddWorkItem()
        {
            Panel.SetZIndex(WorkItem, ++DIYApplication.ItemIndex);
            Canvas.SetLeft(WorkItem, Left);
            Canvas.SetTop(WorkItem, Top);
            Aroundcanvas.Children.Add(WorkItem);
            Aroundcanvas.WorkItemList.Add(WorkItem);
            RoutedEventArgs doubleClickEvent = new RoutedEventArgs(WorkaroundCanvas.ComponentRegistedEvent, WorkItem);
            Aroundcanvas.RaiseEvent(doubleClickEvent);
        }

        private void RemoveWorkItem()
        {
            // Reads the current position back into Left/Top, so a repeated Execute puts the item
            // where it stood when undone rather than where it was first dropped.
            Left = Canvas.GetLeft(WorkItem);
            Top = Canvas.GetTop(WorkItem);
            Aroundcanvas.Children.Remove(WorkItem);
            Aroundcanvas.WorkItemList.Remove(WorkItem);
            Aroundcanvas.SelectedItems.Remove(WorkItem);
            RoutedEventArgs doubleClickEvent = new RoutedEventArgs(WorkaroundCanvas.ComponentRemovedEvent, WorkItem);
            Aroundcanvas.RaiseEvent(doubleClickEvent);
        }
    }
}
