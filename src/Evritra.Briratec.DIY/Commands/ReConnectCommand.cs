/*
 * Moves one end of the connection between StaticConnectorStub and Stub1 onto Stub2 and updates
 * which stubs are registered as paired with the static stub. Undo finds the connection through
 * Stub2 and moves that end back to Stub1. When no connection is found, either method only writes a
 * debug message.
 */
using Evritra.Briratec.DIY.Utilities;
using System;
using System.Diagnostics;

namespace Evritra.Briratec.DIY.Commands
{
    public class ReConnectCommand : IActionCommand
    {
        public ConnectorStub Stub1 { get; set; }
        public ConnectorStub Stub2 { get; set; }
        public ConnectorStub Stub3 { get; set; }
        public ConnectorStub StaticConnectorStub { get; set; }

        #region IActionCommand Members

        public void Execute()
        {
            try 
            { 
                DualConnection con = StaticConnectorStub.FindConnectionWith(Stub1);
                if (con != null)
                {
                    // The end being replaced is the one that is not StaticConnectorStub: if the
                    // static stub is the Sink, Source changes, and otherwise Sink changes.
                    if (con.Sink == StaticConnectorStub)
                        con.Source = Stub2;
                    else
                        con.Sink = Stub2;

                    // Stub2 is unregistered first when it already lists the static stub, so the
                    // registration below leaves it registered through a single call. Stub3, when
                    // set, is also unregistered from the static stub.
                    if (Stub2.PairConnectorStubs.Contains(StaticConnectorStub))
                        Stub2.UnRegisterConnectingConnectorStub(StaticConnectorStub);
                    if (Stub3 != null)
                        Stub3.UnRegisterConnectingConnectorStub(StaticConnectorStub);
                    Stub2.RegisterConnectingConnectorStub(StaticConnectorStub);
                    Stub1.UnRegisterConnectingConnectorStub(StaticConnectorStub);
                }
                else
                {
                    Debug.WriteLine("connection is null");
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        public void Undo()
        {
            try
            {
                // The lookup uses Stub2, so it finds the connection only after Execute has moved
                // it there. Stub3's registration is not restored here.
                DualConnection con = StaticConnectorStub.FindConnectionWith(Stub2);
                if (con != null)
                {
                    if (con.Sink == StaticConnectorStub)
                        con.Source = Stub1;
                    else
                        con.Sink = Stub1;

                    Stub1.RegisterConnectingConnectorStub(StaticConnectorStub);
                    Stub2.UnRegisterConnectingConnectorStub(StaticConnectorStub);
                }
                else
                {
                    Debug.WriteLine("connection is null");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
