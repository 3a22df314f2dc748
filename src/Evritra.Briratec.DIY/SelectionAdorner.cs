using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Evritra.Briratec.DIY.Controls;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The rubber band: draws the selection rectangle while the mouse moves over the canvas,
    ///     and on mouse-up selects the WorkItems that lie inside it.
    /// </summary>
    public class SelectionAdorner : Adorner
    {
        private readonly WorkaroundCanvas _workaroundCanvas;
        private readonly Point? _startPoint;
        private Point? _endPoint;
        private readonly Pen _rubberbandPen;

        public SelectionAdorner(WorkaroundCanvas canvas, Point? selectionStartPoint)
            : base(canvas)
        {
            _workaroundCanvas = canvas;
            _startPoint = selectionStartPoint;
            _rubberbandPen = new Pen(Brushes.LightSlateGray, 1) { DashStyle = new DashStyle(new double[] { 2 }, 1) };
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }
                _endPoint = e.GetPosition(this);
                InvalidateVisual();
            }
            else
            {
                EndSelection();
            }
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            EndSelection();
            e.Handled = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            //NOTE : transparent background is important to get hits!
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));

            if (_startPoint.HasValue && _endPoint.HasValue)
            {
                dc.DrawRectangle(Brushes.Transparent, _rubberbandPen, new Rect(_startPoint.Value, _endPoint.Value));
            }
        }

        /// <summary>
        /// Selects the WorkItems inside the rectangle, then removes the adorner.
        /// </summary>
        private void EndSelection()
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            if (_startPoint.HasValue && _endPoint.HasValue)
            {
                Rect rubberBand = new Rect(_startPoint.Value, _endPoint.Value);
                foreach (WorkItem item in _workaroundCanvas.Children.OfType<WorkItem>())
                {
                    Rect itemBounds = item.TransformToAncestor(_workaroundCanvas).TransformBounds(new Rect(item.RenderSize));
                    if (rubberBand.Contains(itemBounds) && !item.IsSelected)
                    {
                        item.IsSelected = true;
                        _workaroundCanvas.SelectedItems.Add(item);
                    }
                }
            }

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_workaroundCanvas);
            if (layer != null)
            {
                layer.Remove(this);
            }
        }
    }
}
