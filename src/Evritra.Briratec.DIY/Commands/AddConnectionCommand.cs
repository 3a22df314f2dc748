namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// Joins two connector stubs by a connection on the canvas.
    /// </summary>
    public class AddConnectionCommand : IActionCommand
    {
        public WorkaroundCanvas DesignerCanvas { get; set; }
        public ConnectorStub SinkConnectorStub { get; set; }
        public ConnectorStub SourceConnectorStub { get; set; }

        #region IActionCommand Members

        public void Execute()
        {
            WorkspaceHelper.AddConnection(SinkConnectorStub, SourceConnectorStub, DesignerCanvas);
        }

        public void Undo()
        {
            WorkspaceHelper.RemoveConnection(SinkConnectorStub, SourceConnectorStub);
        }

        #endregion
    }
}
