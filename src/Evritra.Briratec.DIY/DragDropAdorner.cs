/*
 * Shows a semi-transparent, scaled copy of an element in the adorner layer as a drag preview and
 * moves it by offsets. The constructor paints a rectangle with a VisualBrush of the element.
 * Setting LeftOffset or TopOffset stores the value shifted by half the rectangle's size and asks
 * the layer to update, which reapplies GetDesiredTransform with the new translation.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Evritra.Briratec.DIY
{
    public class DragDropAdorner : Adorner
    {
        protected UIElement Child;
        protected VisualBrush Brush;
        protected UIElement Owner;
        protected double XCenter;
        protected double YCenter;
        private double _leftOffset;
        private double _topOffset;
        private double _scale = 1;

        public DragDropAdorner(UIElement owner)
            : base(owner)
        { }

        /// <summary>
        /// The rectangle is sized from adornElement.DesiredSize, so the element must already have
        /// been measured; an unmeasured element gives a zero-size preview.
        /// </summary>
        public DragDropAdorner(UIElement owner, UIElement adornElement, double opacity, double scale)
            : base(owner)
        {
            Owner = owner;
            _scale = scale;
            VisualBrush brush = new VisualBrush(adornElement) { Opacity = opacity }; ;

            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle()
            {
                RadiusX = 1,
                RadiusY = 1,
                Width = adornElement.DesiredSize.Width * scale,
                Height = adornElement.DesiredSize.Height * scale,

            };

            // Example: a 120 by 40 element at scale 0.5 gives a 60 by 20 rectangle, with centres
            // of 30 and 10.
            XCenter = rect.Width / 2;
            YCenter = rect.Height / 2;
            rect.Fill = brush;
            Child = rect;
        }
        
        public static readonly DependencyProperty LeftOffsetProperty = DependencyProperty.Register("LeftOffset", typeof(double), typeof(DragDropAdorner));
        
        public static readonly DependencyProperty TopOffsetProperty = DependencyProperty.Register("TopOffset", typeof(double), typeof(DragDropAdorner));
                
        public double LeftOffset
        {
            get { return _leftOffset; }
            set
            {
                // Subtracting the centre makes the given point the middle of the preview. Setting
                // 200 with XCenter 30 stores 170, and the getter then returns 170, not 200.
                _leftOffset = value - XCenter;
                UpdatePosition();
            }
        }

        public double TopOffset
        {
            get { return _topOffset; }
            set
            {
                _topOffset = value - YCenter;
                UpdatePosition();
            }
        }
        
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        private void UpdatePosition()
        {
            // When the adorner is not in a layer, the update request is skipped.
            AdornerLayer adornerLayer = this.Parent as AdornerLayer;
            if (adornerLayer != null) adornerLayer.Update(AdornedElement);
        }

        protected override Visual GetVisualChild(int index)
        {
            return Child;
        }

        protected override Size MeasureOverride(Size finalSize)
        {
            this.Child.Measure(finalSize);
            return Child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.Child.Arrange(new Rect(Child.DesiredSize));
            return finalSize;
        }

        /// <summary>
        /// Applies the layer's own transform first and then shifts by the stored offsets.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
            return result;
        }
    }
}
