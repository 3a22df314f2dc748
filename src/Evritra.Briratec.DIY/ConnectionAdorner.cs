/*
 * Lets the user drag either end of an existing connection to a different connector stub. A Thumb
 * sits on each end of the connection and follows the connection's anchor points. Each drag runs in
 * order: DragStarted records the fixed end, DragDelta hit-tests the pointer and draws a preview
 * line, and DragCompleted either re-attaches the dragged end or removes the connection. Each
 * change is applied through a command that is then registered with HistoryManager. Hit state lives
 * in the base ConnectionComplexAdorner and is shared by all three handlers.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Adorner with draggable end points on a connection.
    /// </summary>
    public class ConnectionAdorner : ConnectionComplexAdorner
    {
        /// <summary>
        /// This is the adorner's only visual child; both thumbs live on it and are placed with
        /// Canvas.Left/Top using the connection's anchor points.
        /// </summary>
        private readonly Canvas _adornerCanvas;
        private readonly DualConnection _dualConnection;
        /// <summary>
        /// The drag handlers compare sender with these two fields to tell which end is moving; the
        /// source thumb tracks AnchorPositionSource and the sink thumb tracks AnchorPositionSink.
        /// </summary>
        private Thumb _sourceDragThumb;
        private Thumb _sinkDragThumb;
        private WorkaroundCanvas _workaroundcanvas;
        /// <summary>
        /// Holds only _adornerCanvas; VisualChildrenCount and GetVisualChild read from it so WPF
        /// renders and hit-tests that canvas.
        /// </summary>
        private readonly VisualCollection _visualChildren;
        // NOTICE: could be optimized by putting the animation to resource dictinary thus to be shared  
        private readonly ObjectAnimationUsingKeyFrames _shiverAnimation = new ObjectAnimationUsingKeyFrames();

        public ConnectionAdorner(WorkaroundCanvas workaround, DualConnection dualConnection)
            : base(workaround)
        {
            _workaroundcanvas = workaround;
            // The shiver animation starts with no key frames; FillBehavior.Stop means any animated
            // property returns to its base value once the 1.6 second duration ends.
            _shiverAnimation.KeyFrames = new ObjectKeyFrameCollection();
            _shiverAnimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;
            _shiverAnimation.Duration = new Duration(System.TimeSpan.FromSeconds(1.6));

            _adornerCanvas = new Canvas();
            _visualChildren = new VisualCollection(this) { _adornerCanvas };
            // The connection must be assigned before InitializeDragThumbs runs, because that
            // method reads its anchor points and looks up the thumb style in its resources.
            _dualConnection = dualConnection;
            // Keeps the thumbs on the anchors whenever the connection reports a property change.
            _dualConnection.PropertyChanged += AnchorPositionChanged;
            InitializeDragThumbs();
        }
        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }


        /// <summary>
        /// Creates one thumb per connection end at its current anchor. ConnectionThumbStyle is
        /// applied only when the lookup yields a Style. Both thumbs share the same three drag
        /// handlers.
        /// </summary>
        private void InitializeDragThumbs()
        {
            var style = _dualConnection.FindResource("ConnectionThumbStyle") as Style;
            _sourceDragThumb = new Thumb();
            Canvas.SetLeft(_sourceDragThumb, _dualConnection.AnchorPositionSource.X);
            Canvas.SetTop(_sourceDragThumb, _dualConnection.AnchorPositionSource.Y);
            _adornerCanvas.Children.Add(_sourceDragThumb);
            if (style != null) _sourceDragThumb.Style = style;
            _sourceDragThumb.DragDelta += ThumbDragThumbDragDelta;
            _sourceDragThumb.DragStarted += ThumbDragThumbDragStarted;
            _sourceDragThumb.DragCompleted += ThumbDragThumbDragCompleted;

            _sinkDragThumb = new Thumb();
            Canvas.SetLeft(_sinkDragThumb, _dualConnection.AnchorPositionSink.X);
            Canvas.SetTop(_sinkDragThumb, _dualConnection.AnchorPositionSink.Y);
            _adornerCanvas.Children.Add(_sinkDragThumb);
            if (style != null) _sinkDragThumb.Style = style;
            _sinkDragThumb.DragDelta += ThumbDragThumbDragDelta;
            _sinkDragThumb.DragStarted += ThumbDragThumbDragStarted;
            _sinkDragThumb.DragCompleted += ThumbDragThumbDragCompleted;
        }

        /// <summary>
        /// Moves only the thumb whose anchor property name matches; any other property name leaves
        /// both thumbs where they are.
        /// </summary>
        private void AnchorPositionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("AnchorPositionSource"))
            {
                Canvas.SetLeft(_sourceDragThumb, _dualConnection.AnchorPositionSource.X);
                Canvas.SetTop(_sourceDragThumb, _dualConnection.AnchorPositionSource.Y);
                // dependency property udapte, immediately no need to invalidate visual

            }
            if (e.PropertyName.Equals("AnchorPositionSink"))
            {
                Canvas.SetLeft(_sinkDragThumb, _dualConnection.AnchorPositionSink.X);
                Canvas.SetTop(_sinkDragThumb, _dualConnection.AnchorPositionSink.Y);
                // dependency property udapte, immediately no need to invalidate visual

            }


        }

        /// <summary>
        /// Decides what the drop means. If a stub was hit, the dragged end is re-attached to it
        /// through a ReConnectCommand. If no stub was hit, the connection is removed through a
        /// RemoveConnectionCommand. Either way the hit state, dashed stroke, preview line and every
        /// stub highlight are reset afterwards.
        /// </summary>
        private void ThumbDragThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {

            //  check connectable first, lead to redisgn of the the current architecture
            if (VariableHitConnectoStub != null && _dualConnection != null)
            {
                // StaticConnectorStub is the end that stayed put, so origin becomes the dragged
                // end and source the fixed end. Example: dragging the sink thumb makes Source
                // static, so origin = Sink and source = Source.
                ConnectorStub source = null;
                ConnectorStub hit = null;
                ConnectorStub origin = null;

                // just a lazy caculation
                if (_dualConnection.Source == StaticConnectorStub)
                {
                    origin = _dualConnection.Sink;
                    source = _dualConnection.Source;
                    hit = VariableHitConnectoStub;
                }
                else
                {
                    origin = _dualConnection.Source;
                    source = _dualConnection.Sink;
                    hit = VariableHitConnectoStub;
                }

                var hitWorkItem = hit.ParentWorkItem;
                var sourceWorkItem = source.ParentWorkItem;
                var originWorkItem = origin.ParentWorkItem;

                // Both the drop target and the end that was dragged away get the wave animation,
                // whichever branch follows.
                hit.BeginWaveAnimation(true);
                origin.BeginWaveAnimation(true);
                // two situations here, one to one item, or to another item
                if (hitWorkItem == originWorkItem)
                {
                    // Same work item: the drop is applied only if it moves to a different stub on
                    // that item, validated with the third argument false; Stub3 carries the old
                    // stub.
                    if (hit != origin && ValidateConnectionHelper.ValidateConnection(hit, source, false))
                    {
                        IActionCommand applyNewConnectionCommand = new ReConnectCommand()
                        {
                            Stub1 = origin,
                            Stub2 = hit,
                            Stub3 = origin,
                            StaticConnectorStub = StaticConnectorStub,
                        };
                        applyNewConnectionCommand.Execute();
                        HistoryManager.RegisterCommand(applyNewConnectionCommand);
                    }
                }
                else if (ValidateConnectionHelper.ValidateConnection(hit, source))
                {
                    // ready to bind
                    if (hitWorkItem != sourceWorkItem &&
                        hit.Connections.Count == 0)
                    {
                        // we should created complement connection anyway.
                        IActionCommand applyNewConnectionCommand = new ReConnectCommand()
                        {
                            Stub1 = origin,
                            Stub2 = hit,
                            StaticConnectorStub = StaticConnectorStub,
                        };
                        // Different work item: the command runs only if the hit stub belongs to an
                        // item other than the fixed end's item and has no connections yet.
                        applyNewConnectionCommand.Execute();
                        HistoryManager.RegisterCommand(applyNewConnectionCommand);
                    }
                }
            }
            //  IF NOT EXSIT . JUST CLEAN YOU SELF
            else if (_dualConnection == null || StaticConnectorStub == null || VariableHitConnectoStub == null)
            {
                // Reached when the thumb is released over no stub; if the connection and its fixed
                // end are known, the whole connection is deleted through an undoable command.
                if (_dualConnection != null && StaticConnectorStub != null)
                {
                    IActionCommand deleteConnectionCommand = new RemoveConnectionCommand()
                    {
                        Aroundcanvas = _workaroundcanvas,
                        SinkConnectorStub = _dualConnection.Sink,
                        SourceConnectorStub = _dualConnection.Source,
                    };
                    deleteConnectionCommand.Execute();
                    HistoryManager.RegisterCommand(deleteConnectionCommand);
                }
            }
            if (VariableHitConnectoStub != null)
            {
                // Both work items involved are set back to the Reconnect connection state once the
                // drop is handled.
                VariableHitConnectoStub.ParentWorkItem.ConnectionState = ConnectionType.Reconnect;
            }
            if (StaticConnectorStub != null)
            {
                StaticConnectorStub.ParentWorkItem.ConnectionState = ConnectionType.Reconnect;
            }
            // hit workitem to null means canceling the line highlight                                                           
            HitWorkItem = null;
            // Clearing the hit stub together with HitWorkItem leaves nothing over for the next
            // drag; the HitWorkItem setter also turns off that item's stub highlights.
            VariableHitConnectoStub = null;

            if (_dualConnection != null)
            {
                // Removes the dashed stroke set in ThumbDragThumbDragStarted, so the line draws
                // solid again.
                _dualConnection.StrokeDashArray = null;

            }
            InvalidateVisual();

            //  if dual connection exsit ?
            if (GraphicalElementHelper.StaticConnection != null)
            {
                // Hides and drops the preview line that ThumbDragThumbDragDelta built through
                // GraphicalElementHelper.
                GraphicalElementHelper.StaticConnection.CleanupAndHide(false);
                GraphicalElementHelper.StaticConnection = null;
            }
            // Undoes the highlighting of every work item that each DragDelta applies.
            foreach (var workItem in from uiElement in _workaroundcanvas.Children.OfType<WorkItem>() select uiElement)
            {
                workItem.HighLightInputConnectorStub(false);
                workItem.HighLightOutputConnectorStub(false);
            }
        }

        /// <summary>
        /// Clears leftover hit state and marks the connection as being edited with a hand cursor,
        /// stopped shiver and dashed stroke. It then records the end opposite the dragged thumb as
        /// StaticConnectorStub, which HitTestingByPoint and DragCompleted both rely on.
        /// </summary>
        private void ThumbDragThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            HitWorkItem = null;
            VariableHitConnectoStub = null;
            Cursor = Cursors.Hand;
            _dualConnection.StopShiverImmediately();
            _dualConnection.StrokeDashArray = new DoubleCollection(new[] { 0.1, 0.3 });
            if (sender == _sourceDragThumb)
                StaticConnectorStub = _dualConnection.Sink;
            else if (sender == _sinkDragThumb)
                StaticConnectorStub = _dualConnection.Source;
        }

        private void ThumbDragThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // late hit testing, must be not throttled by the mouse, 
            var position = Mouse.GetPosition(this);
            // HitTestingByPoint updates VariableHitConnectoStub and HitWorkItem. It returns either
            // the raw position or a snapped stub position, which becomes the free end of the
            // preview line.
            var hitpoint = HitTestingByPoint(position);
            InvalidateVisual();

            GraphicalElementHelper.BuildAndShowMonoConnection(DesignerCanvas, this, StaticConnectorStub, hitpoint);

            // Lights the opposite kind of stub on every work item: if the fixed end's function is
            // Input, output stubs light up; otherwise input stubs do.
            foreach (var workItem in from uiElement in _workaroundcanvas.Children.OfType<WorkItem>() select uiElement)
            {
                workItem.HighLightInputConnectorStub(StaticConnectorStub.ConnectorFunction != ConnectorFunction.Input);
                workItem.HighLightOutputConnectorStub(StaticConnectorStub.ConnectorFunction ==
                                                      ConnectorFunction.Input);
            }
        }

        /// <summary>
        /// The canvas is arranged to the designer canvas's full actual size, so thumb coordinates
        /// taken from the anchors land in the same space as the connection.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            _adornerCanvas.Arrange(new Rect(0, 0, DesignerCanvas.ActualWidth, DesignerCanvas.ActualHeight));
            return finalSize;
        }
    }
}
