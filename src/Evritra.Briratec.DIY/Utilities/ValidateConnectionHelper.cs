using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIY.Utilities
{
    /// <summary>
    /// Validate connector stub is connected
    /// </summary>
    public class ValidateConnectionHelper
    {
        public ValidateConnectionHelper()
        {

        }
        /// <summary>
        /// Returns false for any pair that must not be joined, true otherwise.
        /// </summary>
        public static bool ValidateConnection(ConnectorStub target, ConnectorStub source, bool isValidateRelations)
        {
            // An input stub on a Merge item is never accepted as a target.
            if (
                target.ParentWorkItem.Component.ElementType == ElementType.Merge
                && target.ConnectorFunction == ConnectorFunction.Input)
            {
                return false;
            }

            // Rejects input-to-input and output-to-output.
            if (target.ConnectorFunction == source.ConnectorFunction)
            {
                return false;
            }
            // The output stub of a component with an extension popup cannot be linked from either
            // end.
            if (target == target.ParentWorkItem.OutputConnectorStub
                    && target.ParentWorkItem.Component.HasExtentionPopup
                )
            {

                return false;
            }
            if (source == source.ParentWorkItem.OutputConnectorStub
                    && source.ParentWorkItem.Component.HasExtentionPopup
                )
            {
                return false;
            }
            // Header/tail relations are checked in both directions.
            if (isValidateRelations)
            {
                WorkItem sourceWorkItem = source.ParentWorkItem;
                WorkItem targetWorkItem = target.ParentWorkItem;

                if (sourceWorkItem.HasHeaderTailRelationshipWith(targetWorkItem)
                    || targetWorkItem.HasHeaderTailRelationshipWith(sourceWorkItem))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool ValidateConnection(ConnectorStub target, ConnectorStub source)
        {
            // Relations are validated by default.
            return ValidateConnection(target, source, true);

        }
    }
}
