/*
 * Drives drag-to-connect from one stub. While the left button is held, the adorner captures the
 * mouse, draws a temporary connection through GraphicalElementHelper, and highlights the opposite
 * kind of stub on every work item. On mouse up it clears the highlights and adds a connection if
 * the checks pass. It then removes itself from the adorner layer and discards the temporary
 * connection.
 */
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Evritra.Briratec.DIY
{
    public class ConnectorAdorner : ConnectionComplexAdorner
    {
        #region Fields

        private WorkaroundCanvas _workaroundcanvas;

        #endregion
        #region Constructors

        /// <summary>
        /// StaticConnectorStub is the fixed start of the drag; VariableHitConnectoStub from the
        /// base class is the stub under the pointer when the button is released.
        /// </summary>
        public ConnectorAdorner(WorkaroundCanvas workaround, ConnectorStub sourceConnectorStub)
            : base(workaround)
        {
            _workaroundcanvas = workaround;
            StaticConnectorStub = sourceConnectorStub;
            this.Cursor = Cursors.Hand;
        }

        #endregion

        #region Private methods

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            ConnectorStub source = StaticConnectorStub;
            ConnectorStub sink = VariableHitConnectoStub;

            // Clears both highlights on every work item on the canvas before deciding whether to
            // connect.
            foreach (WorkItem uiElement in _workaroundcanvas.Children.OfType<WorkItem>().Select(uiElement => uiElement))
            {
                uiElement.HighLightInputConnectorStub(false);
                uiElement.HighLightOutputConnectorStub(false);
            }

            // A connection is added only if both stubs exist, they belong to different work items,
            // those items have no dual connection yet, and the sink stub has no connections.
            if (source != null && sink != null
         && source.ParentWorkItem != sink.ParentWorkItem
         && !source.ParentWorkItem.HasDualConnectionWith(sink.ParentWorkItem)
         && sink.Connections.Count == 0)
            {
                // Skipped when the target work item's component is named "EndAction" and the drag
                // started from an Input stub.
                if (!(sink.ParentWorkItem.Component.ComponentItem.ComponentName.Equals("EndAction")
                    && StaticConnectorStub.ConnectorFunction == ConnectorFunction.Input))
                {
                    DesignerCanvas.AddConnection(source, sink, true);
                }
            }
            // The work item under the pointer also has both highlights turned off.
            if (HitWorkItem != null)
            {
                HitWorkItem.HighLightInputConnectorStub(false);
                HitWorkItem.HighLightOutputConnectorStub(false);
            }
            if (IsMouseCaptured)
                ReleaseMouseCapture();

            // Removing the adorner from its layer ends the drag; the layer can be null, so the
            // removal is guarded.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(DesignerCanvas);
            if (layer != null)
                layer.Remove(this);

            // The temporary connection is held in a static field, so it is removed from the
            // canvas, hidden, and reset to null to leave nothing behind for the next drag.
            if (GraphicalElementHelper.StaticConnection != null)
            {
                DesignerCanvas.Children.Remove(GraphicalElementHelper.StaticConnection);
                GraphicalElementHelper.StaticConnection.CleanupAndHide(false);

                GraphicalElementHelper.StaticConnection = null;
            }
        }

        #endregion


        /// <summary>
        /// Works only while the left button is held. Otherwise the mouse capture is released, so
        /// the adorner stops receiving moves outside its bounds.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }
                // Stubs on Object-type work items show a preview only while they have no
                // connections; stubs on other types always show one.
                if (StaticConnectorStub.ParentWorkItem.Component.ElementType != Evritra.Briratec.Entity.Enums.ElementType.Object ||
                     StaticConnectorStub.Connections.Count <= 0)
                {
                    GraphicalElementHelper.BuildAndShowMonoConnection(DesignerCanvas, this, StaticConnectorStub, e.GetPosition(this));
                    foreach (WorkItem uiElement in _workaroundcanvas.Children.OfType<WorkItem>().Select(uiElement => uiElement))
                    {
                        // A drag from an Input stub highlights output stubs, and any other drag
                        // highlights input stubs.
                        uiElement.HighLightInputConnectorStub(StaticConnectorStub.ConnectorFunction != ConnectorFunction.Input);
                        uiElement.HighLightOutputConnectorStub(StaticConnectorStub.ConnectorFunction == ConnectorFunction.Input);
                    }
                }
                InvalidateVisual();
            }
            else
            {
                if (IsMouseCaptured)
                    ReleaseMouseCapture();
            }

        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            //NOTE : transparent background is important to get hits!
            dc.DrawRectangle(Brushes.Transparent, null, new System.Windows.Rect(RenderSize));
        }
    }
}
