using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// This class is a help class with the purpose of providing a series of geometry function for the Connections.
    /// </summary>
    class GeometryCalculator
    {

        #region Consts

        /// <summary>
        /// Sideways distance of the wave's turning points from the straight line. Also the cap in
        /// singleConnectorStub mode.
        /// </summary>
        private const int LineDistanceMax = 48;
        /// <summary>
        /// Number of equal steps from start to end; the loop emits DoubleCycsCount + 1 points.
        /// </summary>
        private const int DoubleCycsCount = 8;
        /// <summary>
        /// In singleConnectorStub mode the sideways distance is the line length divided by this.
        /// For example, length 100 gives 25, and length 400 gives 100, which is capped to 48.
        /// </summary>
        private const int LeadSegmentDivdes = 4;
        #endregion

        //弧度=度数*π/180  
        //360度=2π弧度
        #region   methods  
        /// <summary>
        /// Return a radian value in [0,2π] of an angle which used the input two points calculated respectively.
        /// </summary>
        /// <param name="benchmarkPoint">The start point used as the Cartesian coordinate system's benchmark</param>
        /// <param name="targetPoint">The nd point used as the building angle </param>
        /// <returns>The angle in radians.</returns>
        private static double PointsAngle(Point benchmarkPoint, Point targetPoint)
        {
            // Y grows downward in WPF, so π/2 means the target lies straight below the benchmark.
            // Equal points fall into this branch and give 3π/2.
            if (targetPoint.X == benchmarkPoint.X)
            {
                if (targetPoint.Y > benchmarkPoint.Y)
                {
                    return Math.PI / 2;
                }
                else
                {
                    return Math.PI * 3 / 2;
                }
            }
            if (targetPoint.Y == benchmarkPoint.Y)
            {
                if (targetPoint.X > benchmarkPoint.X)
                {
                    return 0;
                }
                else
                {
                    return Math.PI;
                }
            }
            // Math.Atan yields (-π/2, π/2), and the branches below move it into [0, 2π). With
            // benchmark (0,0), target (1,-1) gives Atan(-1) = -π/4, plus 2π = 7π/4; target (-1,1)
            // gives -π/4 + π = 3π/4.
            double addtion = Math.Atan((benchmarkPoint.Y - targetPoint.Y) / (benchmarkPoint.X - targetPoint.X));


            if (targetPoint.X < benchmarkPoint.X && targetPoint.Y > benchmarkPoint.Y)
            {
                return addtion + Math.PI;
            }
            if (targetPoint.X < benchmarkPoint.X && targetPoint.Y < benchmarkPoint.Y)
            {
                return addtion + Math.PI;
            }
            if (targetPoint.X > benchmarkPoint.X && targetPoint.Y < benchmarkPoint.Y)
            {
                return addtion + Math.PI * 2;
            }
            return addtion;
        }

        /// <summary>
        /// To compute operational value of x toword the offset adjustion to the ConnectionSimulationPoint group. 
        /// </summary>
        /// <param name="benchmarkPoint">The start point used as the benchmark to build the Cartesian coordinate system</param>
        /// <param name="targetPoint">The end point used to build the lean angle of the path</param>
        /// <returns>Calculation result</returns>
        private static double FixedLeanRateX(Point benchmarkPoint, Point targetPoint)
        {
            // dy divided by |dx| + |dy|, a value in [-1, 1]; (0,0) to (3,1) gives 0.25. Equal
            // points give 0/0 = NaN, which GetConnectionSimulationPoints avoids by returning
            // early.
            double distanceX = (targetPoint.Y - benchmarkPoint.Y) / (Math.Abs(targetPoint.Y - benchmarkPoint.Y) + Math.Abs(targetPoint.X - benchmarkPoint.X));
            return distanceX;
        }
        /// <summary>
        /// To compute operational value of y toword the offset adjustion to the ConnectionSimulationPoint group. 
        /// </summary>
        /// <param name="benchmarkPoint">The start point used as the benchmark to build the Cartesian coordinate system</param>
        /// <param name="targetPoint">The end point used to build the lean angle of the path</param>
        /// <returns>Calculation result</returns>
        private static double FixedLeanRateY(Point benchmarkPoint, Point targetPoint)
        {
            // dx divided by |dx| + |dy|; (0,0) to (3,1) gives 0.75.
            double distanceY = (targetPoint.X - benchmarkPoint.X) / (Math.Abs(targetPoint.Y - benchmarkPoint.Y) + Math.Abs(targetPoint.X - benchmarkPoint.X));
            return distanceY;
        }


        /// <summary>
        /// This function is the most important of the functions,It used to compute the ConnectionSimulationPoint Group.
        /// </summary>
        /// <param name="startPoint">The start point of the Dual-connection</param>
        /// <param name="endPoint">The end point of the Dual-connection</param>
        /// <param name="centerPointMaxShift">The amount by which the intermediate points are shifted sideways.</param>
        /// <param name="singleConnectorStub">If singleConnectorStub is true, the distance between the leading or trailing points and the line
        /// is limited to a quarter of the distance between the start point and the end point.</param>
        /// <returns>The Connection Simulation Points </returns>
        public static Point[] GetConnectionSimulationPoints(Point startPoint, Point endPoint, double centerPointMaxShift, bool singleConnectorStub)
        {
            #region

            // A zero-length line would make the lean rates NaN. Two points one unit apart on each
            // axis are returned instead, so the path still has length.
            if (startPoint.Equals(endPoint))
            {
                Point[] ConnectionPointsAndPoint = new Point[2];
                ConnectionPointsAndPoint[0] = startPoint;
                ConnectionPointsAndPoint[1] = new Point(endPoint.X + 1, endPoint.Y + 1);
                return ConnectionPointsAndPoint;
            }

            double lineDistanceMax = LineDistanceMax;

            if (singleConnectorStub)
            {
                double instantSegmentmDistance = Distance(startPoint, endPoint);
                lineDistanceMax = instantSegmentmDistance / LeadSegmentDivdes;
                if (lineDistanceMax > LineDistanceMax)
                {
                    lineDistanceMax = LineDistanceMax;
                }
            }
            List<Point> connectionPoints = new List<Point>();

            Point sourcePoint = startPoint;
            Point sinkPoint = endPoint;

            // The Y rate feeds the X offset and vice versa, so the shift is (dx, dy) *
            // centerPointMaxShift / (|dx| + |dy|), along the line direction. For example, (0,0) to
            // (3,1) with shift 8 gives (6, 2). A shift of 0 leaves every point in place.
            double cornerShiftAmountSourceY = FixedLeanRateY(startPoint, endPoint) * centerPointMaxShift;
            double cornerShiftAmountSourceX = FixedLeanRateX(startPoint, endPoint) * centerPointMaxShift;

            //Calculation of the angle of the line between the start point and the end point relative to the x coordiate axis
            double lineAngle = PointsAngle(startPoint, endPoint);

            //According to the angle,The distance between the start point and the end point and the two parameter which is describe the distance between
            //SimulationPoint and the line,Build the three points in addtion to the start point and the end point.("Double Cycle leading or trailing point")
            Point qpA = new Point();
            Point qpB = new Point();
            // Angles of ±π/2 from the line give the two perpendicular directions. qpA and qpB sit
            // lineDistanceMax from the source on either side; qpC and qpD sit the same distance
            // from the sink.
            double upperQuadrantAngle = lineAngle + Math.PI / 2;
            double bottomQuadrantAngle = lineAngle - Math.PI / 2;

            qpA.X = Math.Cos(upperQuadrantAngle) * lineDistanceMax + sourcePoint.X;
            qpA.Y = Math.Sin(upperQuadrantAngle) * lineDistanceMax + sourcePoint.Y;
            qpB.X = Math.Cos(bottomQuadrantAngle) * lineDistanceMax + sourcePoint.X;
            qpB.Y = Math.Sin(bottomQuadrantAngle) * lineDistanceMax + sourcePoint.Y;

            Point qpC = new Point(sinkPoint.X + qpA.X - sourcePoint.X, sinkPoint.Y + qpA.Y - sourcePoint.Y);
            Point qpD = new Point(sinkPoint.X + qpB.X - sourcePoint.X, sinkPoint.Y + qpB.Y - sourcePoint.Y);

            connectionPoints.Add(startPoint);
            for (int i = 0; i <= DoubleCycsCount; i++)
            {
                // i % 4 alternates: i = 1 and 5 lie on the qpA–qpC side, i = 3 and 7 on the
                // qpB–qpD side, and even i on the straight line at fraction i/8. For example,
                // (0,0) to (80,0) with distance 48 gives (0,0), (0,0), (10,48), (20,0), (30,-48),
                // (40,0), (50,48), (60,0), (70,-48), (80,0), (80,0).
                int n = i % 4;
                switch (n)
                {
                    case 1:
                        Point up = new Point(qpA.X + (qpC.X - qpA.X) * i / DoubleCycsCount, qpA.Y + (qpC.Y - qpA.Y) * i / DoubleCycsCount);
                        // Side points take half the shift that the middle points take.
                        up.Offset(cornerShiftAmountSourceY / 2.0, cornerShiftAmountSourceX / 2.0);
                        connectionPoints.Add(up);
                        break;
                    case 3:
                        Point down = new Point(qpB.X + (qpD.X - qpB.X) * i / DoubleCycsCount, qpB.Y + (qpD.Y - qpB.Y) * i / DoubleCycsCount);
                        down.Offset(cornerShiftAmountSourceY / 2.0, cornerShiftAmountSourceX / 2.0);
                        connectionPoints.Add(down);
                        break;
                    default:
                        Point shiftedPoint = new Point(sourcePoint.X + (sinkPoint.X - sourcePoint.X) * i / DoubleCycsCount, sourcePoint.Y + (sinkPoint.Y - sourcePoint.Y) * i / DoubleCycsCount);
                        switch (i)
                        {
                            // i = 0 and i = 8 are the exact ends and stay unshifted, so the start
                            // and the end each appear twice in the result.
                            case 0:
                            case DoubleCycsCount:
                                break;
                            default:
                                shiftedPoint.Offset(cornerShiftAmountSourceY, cornerShiftAmountSourceX);
                                break;
                        }
                        connectionPoints.Add(shiftedPoint);
                        break;
                }
            }
            connectionPoints.Add(endPoint);

            return connectionPoints.ToArray();
            #endregion
        }

        /// <summary>
        /// Provide a calculation function for using to build the GetConnectionSimulationPoints's path geometry.
        /// </summary>
        /// <param name="sourcePoint"> The start point of the Dual-connection</param>
        /// <param name="sinkPoint">The end point of the Dual-connection</param>
        /// <returns>The path geometry through the Connection Simulation Points</returns>
        public static PathGeometry CalculatePathGeometry(Point sourcePoint, Point sinkPoint)
        {
            PathGeometry pg = new PathGeometry();
            // singleConnectorStub true caps the wave at a quarter of the line length.
            // PolyQuadraticBezierSegment reads the points as (control, end) pairs: (start, start),
            // (first side point, middle point) and so on. Each curve therefore ends on the
            // straight line and bulges toward its side point.
            Point[] ConnectionPoints = GetConnectionSimulationPoints(sourcePoint, sinkPoint, 0, true);
            pg.Figures.Add(new PathFigure
            {
                StartPoint = ConnectionPoints[0],
                Segments =
                    {
                        new PolyQuadraticBezierSegment(ConnectionPoints, true)
                    }
            });
            return pg;
        }

        /// <summary>
        /// A temporary solution of drawing a slot.
        /// </summary>
        /// <param name="spreadWidth">Spread's width</param>
        /// <param name="spreadHeight">Spread's height</param>
        /// <param name="workItemWidth">A unit's width</param>
        /// <param name="workItemHeight">A unit's height</param>
        /// <param name="roundRadius">Radius of the rounded corners</param>
        /// <returns>The outline geometry, or null if any size is zero.</returns>
        public static Geometry CalculateInflexedBounds(double spreadWidth, double spreadHeight, double workItemWidth, double workItemHeight, double roundRadius)
        {
            if (spreadWidth == 0 || spreadHeight == 0 || workItemWidth == 0 || workItemHeight == 0)
            {
                return null;
            }

            var bigHeight = Math.Max(spreadHeight, workItemHeight);
            // Half of the amount by which the spread is taller than the unit, capped at half the
            // corner radius. For example, spread 100×60, unit 40×30, radius 10: bigHeight 60,
            // shift 15, capped to 5.
            var shiftValue = (bigHeight - workItemHeight) / 2;
            if (shiftValue > roundRadius / 2)
            {
                shiftValue = roundRadius / 2;
            }

            var cornerSize = new Size(roundRadius, roundRadius);
            var shiftSize = new Size(shiftValue, shiftValue);

            // Runs clockwise around the spread from just right of the top-left corner. At the
            // bottom it turns in at workItemWidth, rises to workItemHeight through two arcs of
            // radius shiftValue, then runs left along workItemHeight. The area below the unit and
            // left of workItemWidth therefore lies outside the outline.
            var pathFigure = new PathFigure
                                 {
                                     StartPoint = new Point(roundRadius, 0),
                                     Segments =
                                         {
                                             new LineSegment(new Point(spreadWidth - roundRadius, 0), true),
                                             new ArcSegment(new Point(spreadWidth, roundRadius), cornerSize, 0, false, SweepDirection.Clockwise, true),
                                             new LineSegment(new Point(spreadWidth, bigHeight - roundRadius), true),
                                             new ArcSegment(new Point(spreadWidth - roundRadius, bigHeight), cornerSize, 0, false, SweepDirection.Clockwise, true),
                                             new LineSegment(new Point(workItemWidth + shiftValue, bigHeight), true),
                                             new ArcSegment(new Point(workItemWidth, bigHeight - shiftValue), shiftSize, 0, false, SweepDirection.Clockwise, true),
                                             new LineSegment(new Point(workItemWidth, workItemHeight + shiftValue), true),
                                             new ArcSegment(new Point(workItemWidth - shiftValue, workItemHeight), shiftSize, 0, false,SweepDirection.Counterclockwise, true),
                                             new LineSegment(new Point(roundRadius, workItemHeight), true),
                                             new ArcSegment(new Point(0, workItemHeight - roundRadius), cornerSize, 0, false, SweepDirection.Clockwise, true),
                                             new LineSegment(new Point(0, roundRadius), true),
                                             new ArcSegment(new Point(roundRadius, 0), cornerSize, 0, false, SweepDirection.Clockwise, true)
                                         }
                                 };
            return new PathGeometry
                       {
                           Figures = {pathFigure}
                       };
        }

        #endregion

        #region UtitlyMethods

        /// <summary>
        /// Calculate distance between two points.
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <returns>double value of distance.</returns>
        public static double Distance(Point p1, Point p2)
        {
            // Euclidean distance, never negative.
            return Point.Subtract(p1, p2).Length;
        }
        #endregion
    }
}
