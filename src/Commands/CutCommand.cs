using Evritra.Briratec.DIY.Utilities;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY.Commands
{
    public class CutCommand : IActionCommand
    {
        #region Public properties

        public List<WorkItemValue> List { get; set; }
        public WorkaroundCanvas AroundCanvas { get; set; }

        #endregion

        #region IActionCommand Members

        public void Execute()
        {
            WorkspaceHelper.RemoveComponentRec(List, AroundCanvas);
        }

        public void Undo()
        {
            AroundCanvas.CreateWorkItemByItemValue(null, List, -1);
        }

        #endregion
    }
}
