using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Evritra.Briratec.Entity.Graph;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Builds the geometry of the connections and the live line drawn while a connection is dragged.
    /// </summary>
    public static class GraphicalElementHelper
    {
        #region Consts

        private const int ShiverKeyFramesCount = 12;
        private const double ShiverMaxShift = 16;

        #endregion

        /// <summary>
        /// Gets or sets the live line of the connection being dragged, null while nothing is dragged.
        /// </summary>
        public static MonoConnection StaticConnection { get; set; }

        /// <summary>
        /// Shows the live line from the fixed stub to the hit point, snapped to the stub the adorner hits there.
        /// </summary>
        /// <param name="canvas">The canvas the line is drawn on</param>
        /// <param name="hitTesting">The adorner of the drag, which finds the stub under the hit point</param>
        /// <param name="fixedConnectorStub">The stub the line starts from</param>
        /// <param name="hitPoint">The mouse position on the canvas</param>
        public static void BuildAndShowMonoConnection(WorkaroundCanvas canvas, IHitTesting hitTesting, ConnectorStub fixedConnectorStub, Point hitPoint)
        {
            Point relayPoint = hitTesting.HitTestingByPoint(hitPoint);
            if (StaticConnection == null)
            {
                StaticConnection = new MonoConnection(canvas, fixedConnectorStub, relayPoint);
                canvas.Children.Add(StaticConnection);
            }
            StaticConnection.UpdatePathGeometry(relayPoint);
        }

        /// <summary>
        /// Builds the path through the points that GeometryCalculator gives, as GeometryCalculator.CalculatePathGeometry does.
        /// </summary>
        /// <param name="points">The connection simulation points</param>
        /// <returns>The path geometry through the points</returns>
        public static PathGeometry BuildPathGeometry(Point[] points)
        {
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(new PathFigure
                                     {
                                         StartPoint = points[0],
                                         Segments =
                                             {
                                                 new PolyQuadraticBezierSegment(points, true)
                                             }
                                     });
            return geometry;
        }

        /// <summary>
        /// Makes the line shiver: key frames of the path whose middle points swing sideways, less and less,
        /// until the line lies still between the two points.
        /// </summary>
        /// <param name="target">The connection whose geometry is animated</param>
        /// <param name="property">The geometry property of the connection</param>
        /// <param name="storyboard">The storyboard that plays the animation</param>
        /// <param name="startPoint">The start point of the line</param>
        /// <param name="endPoint">The end point of the line</param>
        /// <param name="animation">The key frame animation, whose Duration is the length of the shiver</param>
        /// <param name="singleConnectorStub">true for a line fixed at one stub only (the live line)</param>
        public static void AnimateLiveGeometryByKeyFrames(UIElement target, DependencyProperty property, Storyboard storyboard,
            Point startPoint, Point endPoint, ObjectAnimationUsingKeyFrames animation, bool singleConnectorStub)
        {
            storyboard.Stop();
            animation.KeyFrames.Clear();

            TimeSpan duration = animation.Duration.HasTimeSpan ? animation.Duration.TimeSpan : TimeSpan.FromSeconds(2);
            for (int i = 0; i <= ShiverKeyFramesCount; i++)
            {
                double fraction = (double)i / ShiverKeyFramesCount;
                double shift = ShiverMaxShift * (1 - fraction) * (i % 2 == 0 ? 1 : -1);
                Point[] points = GeometryCalculator.GetConnectionSimulationPoints(startPoint, endPoint, shift, singleConnectorStub);
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(BuildPathGeometry(points),
                    KeyTime.FromTimeSpan(TimeSpan.FromTicks((long)(duration.Ticks * fraction)))));
            }

            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, new PropertyPath(property));
            storyboard.Children.Clear();
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
    }
}
