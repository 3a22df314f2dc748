using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Evritra.Briratec.DeskTop.Common.Utilities
{
    /// <summary>
    /// Frames an annotation text box that lies on a canvas over an image,
    /// with a handle at its top left corner that moves it.
    /// </summary>
    public class ImageAnnotationAdorner : Adorner
    {
        private const double HandleSize = 8;
        private readonly VisualCollection visuals;
        private readonly Thumb moveThumb;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageAnnotationAdorner"/> class.
        /// </summary>
        /// <param name="adornedTextBox">The annotation text box</param>
        public ImageAnnotationAdorner(TextBox adornedTextBox)
            : base(adornedTextBox)
        {
            this.moveThumb = new Thumb { Width = HandleSize, Height = HandleSize, Cursor = Cursors.SizeAll };
            this.moveThumb.DragDelta += (sender, e) =>
            {
                Canvas.SetLeft(adornedTextBox, Canvas.GetLeft(adornedTextBox) + e.HorizontalChange);
                Canvas.SetTop(adornedTextBox, Canvas.GetTop(adornedTextBox) + e.VerticalChange);
            };
            this.visuals = new VisualCollection(this);
            this.visuals.Add(this.moveThumb);
        }

        protected override int VisualChildrenCount
        {
            get { return this.visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.moveThumb.Arrange(new Rect(-HandleSize, -HandleSize, HandleSize, HandleSize));
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(Brushes.Gray, 1) { DashStyle = DashStyles.Dash };
            drawingContext.DrawRectangle(null, pen, new Rect(this.AdornedElement.RenderSize));
        }
    }
}
