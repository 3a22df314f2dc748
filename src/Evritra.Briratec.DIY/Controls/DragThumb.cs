/*
 * Thumb that drags its WorkItem around a WorkaroundCanvas and records each finished move as an
 * undoable command. DragStarted stores the item's Canvas.Left and Canvas.Top in fields. DragDelta
 * then shifts the item by each increment while keeping both coordinates at or above zero.
 * DragCompleted compares the final position with the stored one, and only an actual change creates
 * a WorkItemMoveCommand with both positions and registers it with HistoryManager. A click without
 * movement therefore leaves no history entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Microsoft.Win32;

namespace Evritra.Briratec.DIY.Controls
{
    public class DragThumb : Thumb
    {
        public WorkItem WorkItem
        {
            get;
            set;
        }
        private WorkaroundCanvas workaround;
        double beforeMoveLeft;
        double beforeMoveTop;
        double afterMoveLeft;
        double afterMoveTop;

        public DragThumb()
        {
            this.DragDelta += DragThumb_DragDelta;
            this.DragStarted += DragThumb_DragStarted;
            this.DragCompleted += DragThumb_DragCompleted;
        }

        private void DragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // The start position is kept in fields until DragCompleted reads it to decide whether
            // the item moved.
            WorkItem item = (sender as DragThumb).WorkItem;
            double x = Canvas.GetLeft(item);
            double y = Canvas.GetTop(item);

            beforeMoveLeft = x;
            beforeMoveTop = y;
        }

        private void DragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DragThumb sourceThumb = sender as DragThumb;
            double x = Canvas.GetLeft(sourceThumb.WorkItem);
            double y = Canvas.GetTop(sourceThumb.WorkItem);

            if (beforeMoveLeft != x || beforeMoveTop != y)
            {
                afterMoveLeft = x;
                afterMoveTop = y;

                IActionCommand command = new WorkItemMoveCommand()
                {
                    Item = sourceThumb.WorkItem,
                    AroundCanvas = VisualTreeHelper.GetParent(sourceThumb.WorkItem) as WorkaroundCanvas,
                    BeforeMoveLeft = beforeMoveLeft,
                    BeforeMoveTop = beforeMoveTop,
                    AfterMoveLeft = afterMoveLeft,
                    AfterMoveTop = afterMoveTop
                };

                HistoryManager.RegisterCommand(command);
            }
            
            e.Handled = true;
        }

        private void DragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            workaround = VisualTreeHelper.GetParent(this.WorkItem)
                                   as WorkaroundCanvas;

            if (this.WorkItem != null && workaround != null)
            {
                double minLeft = double.MaxValue;
                double minTop = double.MaxValue;

                double left = Canvas.GetLeft(this.WorkItem);
                double top = Canvas.GetTop(this.WorkItem);
                // A NaN coordinate (Left or Top never set) counts as 0; otherwise the minimum of
                // the value and double.MaxValue is just the value itself.
                minLeft = double.IsNaN(left) ? 0 : Math.Min(left, minLeft);
                minTop = double.IsNaN(top) ? 0 : Math.Min(top, minTop);

                // Raising the change to at least the negated position stops the item at the canvas
                // edge: with left 10 and a change of -25, the delta becomes -10 and the new left
                // is 0.
                double deltaHorizontal = Math.Max(-minLeft, e.HorizontalChange);
                double deltaVertical = Math.Max(-minTop, e.VerticalChange);

                Canvas.SetLeft(this.WorkItem, (double.IsNaN(left) ? 0 : left) + deltaHorizontal);
                Canvas.SetTop(this.WorkItem, (double.IsNaN(top) ? 0 : top) + deltaVertical);

                // Invalidating the canvas measure makes it recompute its layout for the item's new
                // position.
                workaround.InvalidateMeasure();

                e.Handled = true;
            }
        }
    }
}
