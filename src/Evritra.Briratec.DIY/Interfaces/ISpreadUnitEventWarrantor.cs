namespace Evritra.Briratec.DIY.Interfaces
{
    /// <summary>
    /// Answers a connected unit (the warrantee) when it is joined to or parted from this one.
    /// </summary>
    public interface ISpreadUnitEventWarrantor
    {
        void DoWarrantorResponse(ConnectorStub connectorStub);

        void DoWhenWarranteeEscaped(ConnectorStub connectorStub);
    }
}
