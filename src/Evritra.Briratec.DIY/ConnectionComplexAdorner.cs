/*
 * Tracks which work item and connector stub lie under the pointer while one end of a connection is
 * dragged, as a base for adorners such as ConnectionAdorner. HitTestingByPoint walks up the visual
 * tree from the element under a point and asks the fixed end's work item what kind of stub the
 * candidate item may offer. It then snaps to a nearby matching stub and stores it in
 * VariableHitConnectoStub. The HitWorkItem setter moves stub highlights as the candidate item
 * changes. StaticConnectorStub must be set before hit testing; while it is null the walk does not
 * run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity.Graph;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    ///     Considering ONLY Connection creation?
    /// </summary>
    public class ConnectionComplexAdorner : Adorner, IHitTesting
    {
        #region private properties

        /// <summary>
        /// Backing field for HitWorkItem; assign through the property so highlights stay in step.
        /// </summary>
        private WorkItem _hitWorkItem;
        #endregion

        #region Public properties

        /// <summary>
        /// The connection end that stays fixed during a drag; subclasses set it.
        /// </summary>
        public ConnectorStub StaticConnectorStub { get; protected set; }

        /// <summary>
        /// The stub the pointer currently resolves to, or null when there is none.
        /// </summary>
        public ConnectorStub VariableHitConnectoStub { get; protected set; }

        public WorkaroundCanvas DesignerCanvas { get; protected set; }

        #endregion

        /// <summary>
        /// The stub function the hit item may offer toward the fixed end, as computed by
        /// HitTestExpectedConnectableWith; null means no connection is possible.
        /// </summary>
        private ConnectorFunction? ExpectedConnectorFunction { get; set; }

        /// <summary>
        /// record the hit work item
        /// </summary>
        protected WorkItem HitWorkItem
        {
            get { return _hitWorkItem; }
            set
            {
                // Assigning the same item again does nothing, so repeated hit tests over one item
                // do not highlight it again.
                if (_hitWorkItem != value)
                {
                    if (_hitWorkItem != null)
                    {
                        _hitWorkItem.HighLightInputConnectorStub(false);
                        _hitWorkItem.HighLightOutputConnectorStub(false);
                    }
                    _hitWorkItem = value;
                    if (_hitWorkItem != null)
                    {
                        // Only the stub kind matching ExpectedConnectorFunction is lit; with no
                        // expected function both kinds stay off.
                        _hitWorkItem.HighLightInputConnectorStub(ExpectedConnectorFunction.HasValue &&
                                                                 ExpectedConnectorFunction.Value ==
                                                                 ConnectorFunction.Input);
                        _hitWorkItem.HighLightOutputConnectorStub(ExpectedConnectorFunction.HasValue &&
                                                                  ExpectedConnectorFunction.Value ==
                                                                  ConnectorFunction.Output);
                    }
                }
            }
        }

        public ConnectionComplexAdorner(WorkaroundCanvas canvas)
            : base(canvas)
        {
            DesignerCanvas = canvas;
        }

        /// <summary>
        /// Returns hitPoint unchanged unless it lies close to a fitting stub, in which case that
        /// stub's position is returned.
        /// </summary>
        public Point HitTestingByPoint(Point hitPoint)
        {
            var flag = false;
            var hitPointMatched = hitPoint;
            // Best effort of performance
            for (var parent = DesignerCanvas.InputHitTest(hitPoint) as DependencyObject;
                 parent != null && StaticConnectorStub != null && parent != StaticConnectorStub.ParentWorkItem;
                 parent = VisualTreeHelper.GetParent(parent))
            {
                // The walk stops at null or at the fixed end's own work item, so hovering over
                // that item never yields a hit; reaching the canvas itself drops any stub found
                // lower down.
                if (parent is WorkaroundCanvas)
                {
                    VariableHitConnectoStub = null;
                    flag = false;
                }
                if (parent is ConnectorStub)
                {
                    // A stub element directly under the pointer counts as a hit even when it is
                    // outside snap range.
                    VariableHitConnectoStub = parent as ConnectorStub;
                    flag = true;
                    
                }
                if (parent is WorkItem)
                {
                    var currentWorkItem = StaticConnectorStub.ParentWorkItem;
                    var hitWorkitem = parent as WorkItem;
                    // either current critical connector function is input
                    ExpectedConnectorFunction = currentWorkItem.HitTestExpectedConnectableWith(StaticConnectorStub,
                                                                                               hitWorkitem);

                    // Only an item that can connect becomes HitWorkItem and gets its stubs
                    // highlighted.
                    if (ExpectedConnectorFunction != null) HitWorkItem = hitWorkitem;
                    // when adding preference by dragging from output the function is input from that workitem
                    if (ExpectedConnectorFunction != null &&
                        ExpectedConnectorFunction.Value == ConnectorFunction.Input &&
                        GeometryCalculator.Distance(hitPoint, hitWorkitem.InputConnectorStub.Position) < 18)
                    {
                        // The snap threshold is 18 units as measured by
                        // GeometryCalculator.Distance: a distance of 12 snaps the point to the
                        // input stub, while a distance of 20 keeps the raw point.
                        hitPointMatched = hitWorkitem.InputConnectorStub.Position;
                        VariableHitConnectoStub = hitWorkitem.InputConnectorStub;
                        flag = true;
                    }

                    if (ExpectedConnectorFunction != null &&
                        ExpectedConnectorFunction.Value == ConnectorFunction.Output)
                    {
                        if (hitWorkitem.Component.HasExtentionPopup)
                        {
                            // Stubs in the extension popup are checked first, and the loop stops
                            // at the first one in range; the main output stub, if also in range,
                            // still overrides it.
                            foreach (ConnectorStub connectorStub in hitWorkitem.SpreadContainer.ConnectorStubList)
                            {
                                if (GeometryCalculator.Distance(hitPoint, connectorStub.Position) < 18)
                                {
                                    hitPointMatched = connectorStub.Position;
                                    VariableHitConnectoStub = connectorStub;
                                    flag = true;
                                    break;
                                }
                            }
                        }

                        if (GeometryCalculator.Distance(hitPoint, hitWorkitem.OutputConnectorStub.Position) < 18)
                        {
                            hitPointMatched = hitWorkitem.OutputConnectorStub.Position;
                            VariableHitConnectoStub = hitWorkitem.OutputConnectorStub;
                            flag = true;
                        }
                    }
                    // No stub matched at this item, so any earlier hit is cleared; the first
                    // WorkItem ancestor always ends the search.
                    if (flag == false)
                    {
                        VariableHitConnectoStub = null;
                    }
                    return hitPointMatched;
                }
            }
            // The pointer is over no connectable item, so highlights are cleared and the expected
            // function is forgotten.
            HitWorkItem = null;
            ExpectedConnectorFunction = null;
            return hitPointMatched;
        }
    }
}
