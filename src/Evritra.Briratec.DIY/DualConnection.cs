/*
 * Draws a wavy connection from an output connector to an input connector on a WorkaroundCanvas and
 * keeps both connectors' bookkeeping in step with it. The Source and Sink setters add the
 * connection to each connector's Connections, subscribe to its PropertyChanged and register the
 * far end. Any "Position" change on either connector then rebuilds the path. Setting PathGeometry
 * hands the same path to a looping animation that moves a small ball along it, and recomputes the
 * anchor points. Selection toggles an adorner. AnnounceToBeRemoved unregisters both ends, may
 * shrink the line, then detaches it and takes it off the canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Evritra.Briratec.Common.Constants;
using System.ComponentModel;
using System.Windows.Documents;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.Controls;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The class representing the graphical and the logic connection between two Connectors. 
    ///     And any Connetcor is belong to a special WorkItem. So indrectly DualConnection represents the logical connection between 
    ///     two WorkItems.
    /// </summary>
    public class DualConnection : UserControl, ISelectableComponent, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered without metadata or callbacks, so only the CLR setter below pushes a path
        /// into the ball animation and the anchors; values written straight through SetValue or by
        /// an animation skip that work.
        /// </summary>
        public static DependencyProperty PathGeometryProperty = DependencyProperty.Register("PathGeometry", typeof(PathGeometry), typeof(DualConnection));
        public static DependencyProperty BluredBallGeometryProperty = DependencyProperty.Register("BluredBallGeometry", typeof(EllipseGeometry), typeof(DualConnection));

        /// <summary>
        /// Its key frames are reset on every Loaded, and it is handed with _shiverStoryboard to
        /// AnimateLiveGeometryByKeyFrames whenever the path is rebuilt.
        /// </summary>
        private readonly ObjectAnimationUsingKeyFrames _shiverAnimation = new ObjectAnimationUsingKeyFrames();

        private readonly Storyboard _shiverStoryboard = new Storyboard();

        /// <summary>
        /// Target of the ball animation; the constructor registers it in this control's own name
        /// scope as "BlurBallMatrixTransform", which is how the storyboard finds it when begun on
        /// this control.
        /// </summary>
        private readonly MatrixTransform _bluredBallMatrixTransform = new MatrixTransform();
        private readonly Storyboard _bluredBallMatrixStoryboard = new Storyboard {RepeatBehavior = RepeatBehavior.Forever};

        /// <summary>
        /// One pass along the path takes 3 seconds and repeats without end; FillBehavior.Stop drops
        /// the animated matrix once the storyboard is stopped instead of holding the last position.
        /// </summary>
        private readonly MatrixAnimationUsingPath _bluredBallMatrixAnimation = new MatrixAnimationUsingPath
                                                                                   {
                                                                                       Duration = TimeSpan.FromSeconds(3),
                                                                                       RepeatBehavior = RepeatBehavior.Forever,
                                                                                       FillBehavior = FillBehavior.Stop
                                                                                   };

        /// <summary>
        /// Exposes the transform the ball animation writes into; the ball only moves if whatever
        /// draws BluredBallGeometry uses this same instance.
        /// </summary>
        public MatrixTransform BluredBallMatrixTransform
        {
            get { return _bluredBallMatrixTransform; }
        }

        /// <summary>
        /// True when either end's connector belongs to the given work item; both ends must be set,
        /// and after ReallyToCleanUpProperties nulls them this dereference throws.
        /// </summary>
        public bool IsBelongToAWorkItem(WorkItem workItem)
        {
            return Source.ParentWorkItem == workItem || Sink.ParentWorkItem == workItem;
        }

        private ConnectorStub _source;
        /// <summary>
        /// Initializes a new instance of the <see cref="DualConnection"></see> class.
        /// </summary>
        /// <param name="suspendSourceConnector">Determines which connector offers output signal.</param>
        /// <param name="suspendSinkConnector">Determines which connector receives input signal</param>
        public DualConnection(ConnectorStub suspendSourceConnector, ConnectorStub suspendSinkConnector)
        {
            // A fresh name scope is attached so RegisterName has a scope to write into and
            // Begin(this) can resolve "BlurBallMatrixTransform" by name.
            NameScope.SetNameScope(this, new NameScope());
            RegisterName("BlurBallMatrixTransform", _bluredBallMatrixTransform);
            Storyboard.SetTargetName(_bluredBallMatrixAnimation, "BlurBallMatrixTransform");
            Storyboard.SetTargetProperty(_bluredBallMatrixAnimation, new PropertyPath(MatrixTransform.MatrixProperty));

            //To inject the right connection source and connection sink in cases when user  drag the edge to a WorkItem,
            //      He may draging from the source connector or sink connector. 

            if (suspendSourceConnector.ConnectorFunction== Evritra.Briratec.DIY.ConnectorFunction.Output)
            {
                // Source is assigned while _sink is still null, so its setter neither registers
                // connectors nor draws; the Sink assignment then registers the pair and builds the
                // first path.
                Source = suspendSourceConnector;
                Sink = suspendSinkConnector;
            }
            else
            {
                // Example: a drag that starts on an input connector passes the pair in reverse,
                // and this swap still makes the output connector the Source.
                Source = suspendSinkConnector;
                Sink = suspendSourceConnector;
            }

            // Loaded starts the ball and shiver animations and Unloaded stops the ball and drops
            // the adorner, so both run each time the control enters or leaves the visual tree.
            Loaded += DualConnection_Loaded;
            Unloaded += DualConnection_Unloaded;
            
        }

        private ConnectorStub _sink;


        public ConnectorStub Source
        {
            get { return _source; }
            // Detaching undoes what attaching does: the old connector leaves Connections, loses
            // the position subscription and is unregistered by the sink, then the new one is
            // added, subscribed and registered. Assigning the same connector again does nothing.
            set
            {
                if (_source != value)
                {
                    if (_source != null)
                    {
                        _source.PropertyChanged -= OnConnectorPositionChanged;
                        _source.Connections.Remove(this);
                        if (_sink != null)
                        {
                            _sink.UnRegisterConnectingConnectorStub(_source);
                        }
                    }
                    _source = value;
                    if (_source != null)
                    {
                        _source.Connections.Add(this);
                        _source.PropertyChanged += OnConnectorPositionChanged;
                        if (_sink != null)
                        {
                            _sink.RegisterConnectingConnectorStub(value);
                        }
                    }
                    // With either end null this draws nothing, so setting an end to null leaves
                    // the last path in place.
                    UpdatePathGeometry();
                }
            }
        }

        public ConnectorStub Sink
        {
            get { return _sink; }
            // Mirror of Source, except here the source connector, not the sink, makes the register
            // and unregister calls.
            set
            {
                if (_sink != value)
                {
                    if (_sink != null)
                    {
                        _sink.PropertyChanged -= OnConnectorPositionChanged;
                        _sink.Connections.Remove(this);
                        if (_source != null)
                        {
                            _source.UnRegisterConnectingConnectorStub(_sink);
                        }
                    }
                    _sink = value;
                    if (_sink != null)
                    {
                        _sink.Connections.Add(this);
                        _sink.PropertyChanged += OnConnectorPositionChanged;
                        if (_source != null)
                        {
                            _source.RegisterConnectingConnectorStub(value);
                        }
                    }
                    UpdatePathGeometry();
                }
            }
        }

        public PathGeometry PathGeometry
        {
            get { return (PathGeometry)GetValue(PathGeometryProperty); }
            // The value is stored before UpdateAnchorPosition, which reads this property, so
            // anchors come from the new path; the ball animation gets the same path, and
            // UpdatePathGeometry restarts its storyboard right after.
            set
            {
                SetValue(PathGeometryProperty, value);
                _bluredBallMatrixAnimation.PathGeometry = value;
                UpdateAnchorPosition();
                OnPropertyChanged("PathGeometry");
            }
        }

        public EllipseGeometry BluredBallGeometry
        {
            get { return (EllipseGeometry)GetValue(BluredBallGeometryProperty); }
            set
            {
                SetValue(BluredBallGeometryProperty, value);
            }
        }

        private Point _anchorPositionSource;
        /// <summary>
        /// Both anchors are written only by UpdateAnchorPosition and raise PropertyChanged only
        /// when the point really changes.
        /// </summary>
        public Point AnchorPositionSource
        {
            get { return _anchorPositionSource; }
            set
            {
                if (_anchorPositionSource != value)
                {
                    _anchorPositionSource = value;
                    OnPropertyChanged("AnchorPositionSource");
                }
            }
        }

        private Point _anchorPositionSink;
        public Point AnchorPositionSink
        {
            get { return _anchorPositionSink; }
            set
            {
                if (_anchorPositionSink != value)
                {
                    _anchorPositionSink = value;
                    OnPropertyChanged("AnchorPositionSink");
                }
            }
        }

        private DoubleCollection _strokeDashArray;
        public DoubleCollection StrokeDashArray
        {
            get { return _strokeDashArray; }
            set
            {
                if (_strokeDashArray != value)
                {
                    _strokeDashArray = value;
                    OnPropertyChanged("StrokeDashArray");
                }
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            // Setting the same value does nothing, so repeated selection does not re-run
            // ShowAdorner; the notification goes out before the adorner is shown or hidden.
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                    if (_isSelected)
                    {
                        ShowAdorner();
                    }
                    else
                    {
                        HideAdorner();
                    }
                }
            }
        }


        public bool IsConnectingWith(Evritra.Briratec.DIY.Controls.WorkItem workItem)
        {
            return Source.ParentWorkItem == workItem || Sink.ParentWorkItem == workItem;
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list even if a handler unsubscribes in between.
            PropertyChangedEventHandler Handler = PropertyChanged;
            if (Handler != null)
            {
                Handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Only a Panel parent takes a ZIndex; 32767 (Int16.MaxValue) puts the connection above
            // siblings with a lower ZIndex, such as the default 0.
            Panel Parent = VisualTreeHelper.GetParent(this) as Panel;
            if (Parent != null)
            {
                Panel.SetZIndex(this, Int16.MaxValue);
            }
        }

        public void StopShiverImmediately()
        {
            _shiverStoryboard.Stop();
        }

        /// <summary>
        /// Update the Geometry of the DualConnection During it's drawing for Simulating dynamic effect.   
        /// </summary>
        public void UpdatePathGeometry()
        {
            // Redraws to the sink connector's current position; with either end missing, as during
            // construction or after cleanup, nothing is drawn.
            if (Source != null && Sink != null)
            {
                UpdatePathGeometry(Sink.Position);
            }
        }

        /// <summary>
        /// When the user are dragging the DualConnection, so the Geometry need to be updated dynamicly.
        /// </summary>
        public void UpdatePathGeometry(Point relaySinkPoint)
        {
            // The ball is a radius-9 circle centred on the origin; the animated matrix moves it
            // along the path, so its geometry never needs path coordinates.
            BluredBallGeometry = new EllipseGeometry(new Point(0, 0), 9, 9);
            // With shift 0 and the 48-unit side offset this gives 11 points. From (0,0) to (80,0)
            // they are (0,0) twice, (10,48), (20,0), (30,-48), (40,0), (50,48), (60,0), (70,-48),
            // then (80,0) twice. If both points are equal, only the start and a point one unit
            // down-right come back.
            Point[] connectionPoints = GeometryCalculator.GetConnectionSimulationPoints(Source.Position, relaySinkPoint, 0, false);
            PathGeometry = GraphicalElementHelper.BuildPathGeometry(connectionPoints);
            BeginBluredBallMatrixAnimation();
            // relaySinkPoint rather than Sink.Position is passed here too, so during a drag the
            // shiver follows the moving end.
            GraphicalElementHelper.AnimateLiveGeometryByKeyFrames(this, PathGeometryProperty, _shiverStoryboard, Source.Position, relaySinkPoint, _shiverAnimation, false);
        }

        private void BeginBluredBallMatrixAnimation()
        {
            // Does nothing until the control's visual parent is a WorkaroundCanvas; Loaded calls
            // this again once it is placed.
            WorkaroundCanvas designer = VisualTreeHelper.GetParent(this) as WorkaroundCanvas;
            if (designer != null)
            {
                // Stopping with the same containing object that Begin uses ends the previous run;
                // timing is copied from the animation and the children are rebuilt so each restart
                // has exactly one child.
                _bluredBallMatrixStoryboard.Stop(this);
                _bluredBallMatrixStoryboard.Duration = _bluredBallMatrixAnimation.Duration;
                _bluredBallMatrixStoryboard.RepeatBehavior = _bluredBallMatrixAnimation.RepeatBehavior;
                _bluredBallMatrixStoryboard.FillBehavior = _bluredBallMatrixAnimation.FillBehavior;
                _bluredBallMatrixStoryboard.Children.Clear();
                _bluredBallMatrixStoryboard.Children.Add(_bluredBallMatrixAnimation);
                _bluredBallMatrixStoryboard.Begin(this);
            }
        }

        private void UpdateAnchorPosition()
        {
            // Any exception, such as from a null PathGeometry before the first path is built, is
            // swallowed and the anchors keep their previous values.
            try
            {
                Point sourcePoint, tangentVector;
                // Fractions 0 and 1 give the path's first and last points; the tangent outputs are
                // discarded.
                PathGeometry.GetPointAtFractionLength(0, out sourcePoint, out tangentVector);

                Point sinkPoint;
                PathGeometry.GetPointAtFractionLength(1, out sinkPoint, out tangentVector);
                AnchorPositionSource = sourcePoint;
                AnchorPositionSink = sinkPoint;
            }
            catch (Exception)
            { } // in case wrong geometry
        }

        private Adorner _connectionAdorner;

        private void ShowAdorner()
        {
            UpdateAnchorPosition();
            // The adorner is created once, lazily, on the canvas's adorner layer; without a layer
            // nothing is created, the visibility step is skipped and selection shows nothing.
            if (_connectionAdorner == null)
            {
                WorkaroundCanvas designer = VisualTreeHelper.GetParent(this) as WorkaroundCanvas;

                AdornerLayer layer = AdornerLayer.GetAdornerLayer(designer);
                if (layer != null)
                {
                    _connectionAdorner = new ConnectionAdorner(designer, this);
                    layer.Add(_connectionAdorner);
                }
            }
            if (_connectionAdorner != null)
            {
                _connectionAdorner.Visibility = Visibility.Visible;
            }
        }

        internal void HideAdorner()
        {
            // Hiding keeps the adorner in the layer for the next ShowAdorner to reuse; only
            // Unloaded removes it.
            if (_connectionAdorner != null)
            {
                _connectionAdorner.Visibility = Visibility.Hidden;
            }
        }

        public void AnnounceToBeRemoved(ConnectorStub fixedConnector)
        {
            // Both directions are unregistered because each setter registers in one direction
            // only; fixedConnector serves just as the centre the line shrinks toward.
            Source.UnRegisterConnectingConnectorStub(Sink);
            Sink.UnRegisterConnectingConnectorStub(Source);
            HideAdorner();
            var designer = VisualTreeHelper.GetParent(this) as WorkaroundCanvas;
            if (designer != null)
            {
                // Position subscriptions are dropped early here, when on a canvas, so a connector
                // moved during the shrink does not rebuild the path; the cleanup's Source and Sink
                // nulling drops them otherwise.
                _source.PropertyChanged -= OnConnectorPositionChanged;
                _sink.PropertyChanged -= OnConnectorPositionChanged;
            }

            if(CommonValues.UseAnimationEffect)
            {          
               DoubleAnimation disapperAnimation = new DoubleAnimation
                                                         {
                                                             Duration = new Duration(TimeSpan.FromSeconds(0.3)),
                                                             FillBehavior = FillBehavior.Stop,
                                                             From = 1,
                                                             To = 0
                                                         };
               // Cleanup runs from Completed, so the control stays on the canvas until the
               // 0.3-second shrink from scale 1 to 0 finishes on both axes.
               disapperAnimation.Completed += ReallyToCleanUpProperties;

               ScaleTransform scaleTransform = new ScaleTransform
                                                   {
                                                       CenterX = fixedConnector.Position.X,
                                                       CenterY = fixedConnector.Position.Y
                                                   };
               RenderTransform = scaleTransform;

               scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, disapperAnimation);
               scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, disapperAnimation);
            }
            else
            {
                // Without animation the cleanup runs at once with a null sender, which skips the
                // handler removal step.
                ReallyToCleanUpProperties(null,null);
            }
            
        }

        private void ReallyToCleanUpProperties(object sender, EventArgs e)
        {
            #region 当最后一条连接线删除时，将流程的关系链接状态置为Cancel，防止误判为关闭
            // The flag lets this block run at most once per instance even if cleanup is invoked
            // again. Removals come first so HasConnection is checked after this connection has
            // left both connectors, and a work item with none left gets ConnectionType.Cancel.
            if (!_isFirstLoaded)
            {
                Sink.Connections.Remove(this);
                Source.Connections.Remove(this);
                if (!Sink.ParentWorkItem.HasConnection)
                    Sink.ParentWorkItem.ConnectionState = ConnectionType.Cancel;
                if (!Source.ParentWorkItem.HasConnection)
                    Source.ParentWorkItem.ConnectionState = ConnectionType.Cancel;
                _isFirstLoaded = true;
            }
            #endregion

            DoubleAnimation rendertransformAnimation = sender as DoubleAnimation;
            if (rendertransformAnimation != null)
            {
                rendertransformAnimation.Completed -= ReallyToCleanUpProperties;
            }

            // Nulling Source then Sink runs the setters' detach steps: the sink unregisters the
            // source, both connectors drop this connection and the subscriptions, and no redraw
            // happens because an end is null.
            Source = null;
            Sink = null;
            WorkaroundCanvas designer = VisualTreeHelper.GetParent(this) as WorkaroundCanvas;
            if (designer != null)
            {
                // Removing the child unloads the control, which stops the ball storyboard and
                // removes the adorner.
                designer.Children.Remove(this);
            }
        }
        private bool _isFirstLoaded = false;
        #region Overrides of UIElement

        /// <summary>
        /// Handle the mouse button down event,Pay attentation this event did't belongs to the Attach Event,
        ///     So only the DualConnection is selected other Controls aren't influnce.  
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            WorkaroundCanvas designer = VisualTreeHelper.GetParent(this) as WorkaroundCanvas;
            if (designer != null)
            {
                // Ctrl or Shift toggles only this connection. A plain click on an unselected
                // connection clears every selected item and selects just this one, and a plain
                // click on one already selected changes nothing.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                {
                    if (IsSelected)
                    {
                        IsSelected = false;
                        designer.SelectedItems.Remove(this);
                    }
                    else
                    {
                        IsSelected = true;
                        designer.SelectedItems.Add(this);
                    }
                }
                else if (!IsSelected)
                {
                    // Each item is deselected before the list is cleared so their IsSelected flags
                    // match the emptied selection.
                    foreach (ISelectableComponent selectedItem in designer.SelectedItems)
                    {
                        selectedItem.IsSelected = false;
                    }
                    designer.SelectedItems.Clear();

                    IsSelected = true;
                    designer.SelectedItems.Add(this);
                }
            }
            // Left unhandled so the press keeps routing to ancestors such as the canvas.
            e.Handled = false;
        }

        #endregion

        private void OnConnectorPositionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a "Position" change redraws; other property changes on either connector are
            // ignored.
            if (e.PropertyName.Equals("Position"))
            {
                UpdatePathGeometry();
            }
        }

        protected void DualConnection_Loaded(object sender, RoutedEventArgs e)
        {
            // A new key frame collection on each load discards frames from any earlier run; with
            // FillBehavior.Stop the 2.1-second shiver ends on the path's base value.
            _shiverAnimation.KeyFrames = new ObjectKeyFrameCollection();
            _shiverAnimation.FillBehavior = FillBehavior.Stop;
            _shiverAnimation.Duration = new Duration(TimeSpan.FromSeconds(2.1));

            BeginBluredBallMatrixAnimation();
            // Needs both connectors set; unlike UpdatePathGeometry(Point) it uses the sink's own
            // position.
            GraphicalElementHelper.AnimateLiveGeometryByKeyFrames(this, PathGeometryProperty, _shiverStoryboard, Source.Position, Sink.Position, _shiverAnimation, false);
        }

        protected void DualConnection_Unloaded(object sender, RoutedEventArgs e)
        {
            // The adorner is removed and its field cleared only when it adorns a WorkaroundCanvas
            // that still has a layer, so ShowAdorner builds a new one next time.
            _bluredBallMatrixStoryboard.Stop(this);
            if (_connectionAdorner != null)
            {
                WorkaroundCanvas designer = _connectionAdorner.AdornedElement as WorkaroundCanvas;

                if (designer != null)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(designer);

                    if (layer != null)
                    {
                        layer.Remove(_connectionAdorner);
                        _connectionAdorner = null;
                    }
                }
            }
        }
    }
}
