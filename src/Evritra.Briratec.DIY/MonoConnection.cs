/*
 * Draws a temporary connection path from a fixed connector stub to a moving point. Each
 * UpdatePathGeometry call rebuilds the path from the stub position to the new point, stops any
 * running shiver animation and starts a 0.3-second timer. When that timer ticks, it stops itself
 * and plays a 2-second keyframe animation of PathGeometry between the same two points.
 * CleanupAndHide ends the effect, either at once or after a shrink animation. Both ways stop the
 * timer and the storyboard, clear the path and hide the control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Evritra.Briratec.DIY.Utilities;

namespace Evritra.Briratec.DIY
{
    public class MonoConnection : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Point from the previous UpdatePathGeometry call. It starts as (0,0), so any constructor
        /// point other than the origin starts the timer.
        /// </summary>
        private Point _savedMovingPoint;
        private Point _relayHitTestingPoint;
        private readonly DispatcherTimer _movingTriggerTimer;
        /// <summary>
        /// DesignCanvas
        /// </summary>
        private readonly WorkaroundCanvas _designerCanvas;

        /// <summary>
        /// 固定的ConnectorStub（被连向别的Stub）
        /// </summary>
        public ConnectorStub FixedConnectorStub { get; set; }

        /// <summary>
        ///  DependencyProperty to PathGeometry
        /// </summary>
        public PathGeometry PathGeometry
        {
            get { return (PathGeometry)GetValue(PathGeometryProperty); }
            set { SetValue(PathGeometryProperty, value); }
        }


        private Point _hitTestingPosition;
        

        public Point HitTestingPosition
        {
            get { return _hitTestingPosition; }
            set
            {
                // Assigning an equal point returns early, so PropertyChanged is raised only on
                // real changes.
                if (_hitTestingPosition == value)
                {
                    return;
                }
                _hitTestingPosition = value;
                OnPropertyChanged("HitTestingPosition");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        public static DependencyProperty PathGeometryProperty =
            DependencyProperty.Register("PathGeometry", typeof(PathGeometry), typeof(MonoConnection));

        private readonly ObjectAnimationUsingKeyFrames _shiverAnimation = new ObjectAnimationUsingKeyFrames();
        private readonly Storyboard _shiverStoryboard = new Storyboard();

        public MonoConnection(WorkaroundCanvas canvas, ConnectorStub fixedConnectorStub, Point relayHitTestingPoint)
        {
            _designerCanvas = canvas;
            FixedConnectorStub = fixedConnectorStub;
            _relayHitTestingPoint = relayHitTestingPoint;
            _shiverAnimation.KeyFrames = new ObjectKeyFrameCollection();
            _shiverAnimation.FillBehavior = FillBehavior.Stop;
            _shiverAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            _movingTriggerTimer = new DispatcherTimer();
            _movingTriggerTimer.Interval = TimeSpan.FromSeconds(0.3);
            _movingTriggerTimer.Tick += MovingTriggerTimer_Tick;
            JudgeToStartShiver(relayHitTestingPoint);
            // With hit testing off, hit tests at the path's position reach the elements underneath
            // instead of the path itself.
            IsHitTestVisible = false;
        }

        private void MovingTriggerTimer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself first, so each start gives a single tick. The shiver then
            // runs once per pause in movement rather than every 0.3 seconds.
            _movingTriggerTimer.Stop();
            GraphicalElementHelper.AnimateLiveGeometryByKeyFrames(this, PathGeometryProperty, _shiverStoryboard,
                FixedConnectorStub.Position, _relayHitTestingPoint, _shiverAnimation, true);
        }

        private void JudgeToStartShiver(Point relayHitTestingPoint)
        {
            // Compares against the point saved by the previous update. A repeated call with the
            // same point leaves a running shiver alone, while any move stops it and re-arms the
            // timer.
            if (_savedMovingPoint != relayHitTestingPoint)
            {
                StopShiverImmediately();
                _movingTriggerTimer.Start();
            }
        }

        public void StopShiverImmediately()
        {
            _shiverStoryboard.Stop();
        }

        public void CleanupAndHide(bool animatedHide)
        {
            if (animatedHide)
            {
                // The 0.3-second animation scales the control from 1 to 0 on both axes around the
                // stub position, so the path collapses toward the stub. Completed then does the
                // same reset as the immediate branch.
                var animation = new DoubleAnimation();
                animation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
                animation.FillBehavior = FillBehavior.Stop;
                animation.From = 1;
                animation.To = 0;
                animation.Completed += DoubleAnimationUsingPath_Completed;
                var scale = new ScaleTransform
                                {
                                    CenterX = FixedConnectorStub.Position.X,
                                    CenterY = FixedConnectorStub.Position.Y
                                };
                RenderTransform = scale;
                scale.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
                scale.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
            }
            else
            {
                _movingTriggerTimer.Stop();
                _shiverStoryboard.Stop();
                PathGeometry = null;
                Visibility = Visibility.Hidden;
            }
        }

        void DoubleAnimationUsingPath_Completed(object sender, EventArgs e)
        {
            var animation = sender as DoubleAnimation;
            if (animation != null)
            {
                // Detaches the handler from the finished animation. The cleanup below matches the
                // non-animated branch of CleanupAndHide.
                animation.Completed -= DoubleAnimationUsingPath_Completed;
            }
            _movingTriggerTimer.Stop();
            _shiverStoryboard.Stop();
            PathGeometry = null;
            Visibility = Visibility.Hidden;
        }

        public void UpdatePathGeometry(Point relayHitTestingPoint)
        {
            _relayHitTestingPoint = relayHitTestingPoint;
            // The stub position is the start and the new point is the end. The same two points
            // feed the shiver animation on the next tick.
            Point[] simulationPoints = GeometryCalculator.GetConnectionSimulationPoints(FixedConnectorStub.Position,
                                                                                        relayHitTestingPoint, 0, true);
            PathGeometry = GraphicalElementHelper.BuildPathGeometry(simulationPoints);
            // JudgeToStartShiver must run before _savedMovingPoint is overwritten. Otherwise it
            // would compare the point with itself and never re-arm the timer.
            JudgeToStartShiver(relayHitTestingPoint);
            _savedMovingPoint = relayHitTestingPoint;
        }
    }
}
