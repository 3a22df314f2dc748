/*
 * Makes a cut undoable. Execute removes the listed work items from the canvas through
 * WorkspaceHelper and keeps the commands that call returns, and Undo replays them.
 */
using Evritra.Briratec.DIY.Utilities;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY.Commands
{
    public class CutCommand : IActionCommand
    {
        private List<IActionCommand> removals;

        #region Public properties

        public List<WorkItemValue> List { get; set; }
        public WorkaroundCanvas AroundCanvas { get; set; }

        #endregion

        #region IActionCommand Members

        public void Execute()
        {
            removals = WorkspaceHelper.RemoveComponentRec(List, AroundCanvas);
        }

        public void Undo()
        {
            // removals is set only in Execute, so Execute must run before Undo.
            removals.ForEach(removal => removal.Undo());
        }

        #endregion
    }
}
