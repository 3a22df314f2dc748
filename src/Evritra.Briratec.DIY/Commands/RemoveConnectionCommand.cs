namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// Removes the connection between two connector stubs from the canvas.
    /// </summary>
    public class RemoveConnectionCommand : IActionCommand
    {
        public WorkaroundCanvas Aroundcanvas { get; set; }
        public ConnectorStub SinkConnectorStub { get; set; }
        public ConnectorStub SourceConnectorStub { get; set; }

        #region IActionCommand Members

        public void Execute()
        {
            WorkspaceHelper.RemoveConnection(SinkConnectorStub, SourceConnectorStub);
        }

        public void Undo()
        {
            WorkspaceHelper.AddConnection(SinkConnectorStub, SourceConnectorStub, Aroundcanvas);
        }

        #endregion
    }
}
