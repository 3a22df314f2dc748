using Evritra.Briratec.DIY.Controls;
using System.Windows.Controls;

namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// Moves a WorkItem on the canvas; the DragThumb records it once the item has been dragged.
    /// </summary>
    public class WorkItemMoveCommand : IActionCommand
    {
        public WorkItem Item { get; set; }
        public WorkaroundCanvas AroundCanvas { get; set; }
        public double BeforeMoveLeft { get; set; }
        public double BeforeMoveTop { get; set; }
        public double AfterMoveLeft { get; set; }
        public double AfterMoveTop { get; set; }

        #region IActionCommand Members

        public void Execute()
        {
            MoveTo(AfterMoveLeft, AfterMoveTop);
        }

        public void Undo()
        {
            MoveTo(BeforeMoveLeft, BeforeMoveTop);
        }

        #endregion

        private void MoveTo(double left, double top)
        {
            Canvas.SetLeft(Item, left);
            Canvas.SetTop(Item, top);
            AroundCanvas.InvalidateMeasure();
        }
    }
}
