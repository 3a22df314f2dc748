using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The container of one component (a <see cref="DragElementExt"/>) in the <see cref="Toolbox"/>;
    /// dragging it drops the component onto the <see cref="WorkaroundCanvas"/>.
    /// </summary>
    public class ToolboxItem : ContentControl
    {
        private Point? dragStartPoint = null;
        private bool isBlocked = false;

        /// <summary>
        /// Shows the item as usable and lets it be dragged.
        /// </summary>
        public void AllowToolbarItem()
        {
            this.isBlocked = false;
            this.Opacity = DIYApplication.ALLOWTOOLBOXITEMOPACITY;
        }

        /// <summary>
        /// Shows the item as blocked; a blocked item is not dragged.
        /// </summary>
        public void BlockToolbarItem()
        {
            this.isBlocked = true;
            this.Opacity = DIYApplication.BLOCKTOOLBOXITEMOPACITY;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            this.dragStartPoint = new Point?(e.GetPosition(this));
        }

        /// <summary>
        /// Starts the drag of a clone of the component, shown by a <see cref="DragDropAdorner"/>.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                this.dragStartPoint = null;
            }

            DragElementExt element = this.Content as DragElementExt;
            if (this.dragStartPoint == null || this.isBlocked || element == null)
            {
                return;
            }
            this.dragStartPoint = null;

            // the adorner follows the mouse over the whole view, which takes the drag events meanwhile;
            // it is not hit-tested, so the drop reaches the canvas under it
            UIElement owner = Window.GetWindow(this).Content as UIElement;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(owner);
            DragDropAdorner adorner = new DragDropAdorner(owner, element, 0.7, 1) { IsHitTestVisible = false };
            Point point = e.GetPosition(owner);
            adorner.LeftOffset = point.X;
            adorner.TopOffset = point.Y;
            DragEventHandler moveAdorner = (s, args) =>
            {
                Point p = args.GetPosition(owner);
                adorner.LeftOffset = p.X;
                adorner.TopOffset = p.Y;
            };
            bool allowDrop = owner.AllowDrop;
            owner.AllowDrop = true;
            owner.PreviewDragOver += moveAdorner;
            layer.Add(adorner);

            DataObject data = new DataObject(typeof(DragElementExt), element.Clone());
            DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);

            layer.Remove(adorner);
            owner.PreviewDragOver -= moveAdorner;
            owner.AllowDrop = allowDrop;
            e.Handled = true;
        }
    }
}
