using System;
using System.Windows.Controls;
using Evritra.Briratec.Common;
using Evritra.Briratec.DIY.Interfaces;

namespace Evritra.Briratec.DIY.SpreadControlls
{
    /// <summary>
    /// The base of the unit panels a SpreadContainer shows: each unit edits its entity and most give an output ConnectorStub.
    /// </summary>
    public class SpreadUnitBase : UserControl, ISpreadUnitEventWarrantor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadUnitBase"/> class.
        /// </summary>
        public SpreadUnitBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadUnitBase"/> class with the entity it edits.
        ///     The entity is stored before the derived unit runs InitializeComponent.
        /// </summary>
        /// <param name="parentContainer">The container that shows the unit.</param>
        /// <param name="entityData">The entity the unit edits.</param>
        public SpreadUnitBase(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
        {
            this.SpreadUnitEntity = entityData;
        }

        /// <summary>
        /// Raised when the unit asks its container to remove it.
        /// </summary>
        public event EventHandler<CustomEventArgs<int>> SubtractClickEventHandler;

        /// <summary>
        /// Gets or sets the output stub of the unit; null for a unit without connector.
        /// </summary>
        public ConnectorStub ConnectorStub { get; protected set; }

        /// <summary>
        /// Gets or sets the entity the unit edits.
        /// </summary>
        public SpreadUnitEntitiesBase SpreadUnitEntity { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether the unit gives an output stub.
        /// </summary>
        public bool HasConnector
        {
            get { return this.ConnectorStub != null; }
        }

        /// <summary>
        /// Called when a unit connected downstream of this one tells what it gives (its stub);
        ///     a unit that takes nothing from its warrantee leaves it.
        /// </summary>
        /// <param name="connectorStub">The output stub of the warrantee unit.</param>
        public virtual void DoWarrantorResponse(ConnectorStub connectorStub)
        {
        }

        /// <summary>
        /// Called when the warrantee unit is parted from this one; a unit that took nothing from it leaves it.
        /// </summary>
        /// <param name="connectorStub">The output stub of the warrantee unit.</param>
        public virtual void DoWhenWarranteeEscaped(ConnectorStub connectorStub)
        {
        }

        /// <summary>
        /// Raises <see cref="SubtractClickEventHandler"/>.
        /// </summary>
        /// <param name="sender">The source of the click.</param>
        /// <param name="e">The index of the unit to remove.</param>
        protected void OnSubtractClicked(object sender, CustomEventArgs<int> e)
        {
            if (this.SubtractClickEventHandler != null)
            {
                this.SubtractClickEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Tells the WorkItems connected to the given stub that this unit's value changed,
        ///     so that their units can take it (e.g. SendMailUnit takes the attachment of an AutoPhotoUnit).
        /// </summary>
        /// <param name="connectorStub">The output stub of this unit.</param>
        protected void FireWarranteeAction(ConnectorStub connectorStub)
        {
            foreach (ConnectorStub pairStub in connectorStub.PairConnectorStubs)
            {
                if (pairStub.ParentWorkItem != null)
                {
                    pairStub.ParentWorkItem.DoWarrantorResponse(connectorStub);
                }
            }
        }
    }
}
