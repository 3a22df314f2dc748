/*
 * Turns copied work item values into an undoable paste. The constructor collects every Left and
 * Top value in the tree, shifts the tree so its smallest Left and Top land on the given offsets,
 * and gives each distinct ComponentID a new GUID. The first Execute builds the items on the
 * canvas. Undo removes them and keeps the removal commands, and any later Execute replays those
 * commands instead of building the items again.
 */
using Evritra.Briratec.DIY.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evritra.Briratec.DIY.Commands
{
    public class PasteCommand : IActionCommand
    {
        #region Private fields
        private List<WorkItemValue> list;
        List<double> toplist;
        List<double> leftlist;
        /// <summary>
        /// Maps each old ComponentID to its new GUID, so values that shared an old id also share
        /// the new one.
        /// </summary>
        Dictionary<string, string> newIds = new Dictionary<string, string>();
        private List<IActionCommand> removals;
        #endregion
        #region Public properties

        public WorkaroundCanvas AroundCanvas { get; set; }
        #endregion
        /// <summary>
        /// Recurses into each WorkItemList, so every nested list must be non-null.
        /// </summary>
        private void GetMinPoint(List<WorkItemValue> list)
        {
            foreach (var item in list)
            {
                this.leftlist.Add(item.Left);
                this.toplist.Add(item.Top);
                GetMinPoint(item.WorkItemList);
            }
        }
        public PasteCommand(List<WorkItemValue> list, double hoffset, double voffset)
        {
            this.list = list;
            this.toplist = new List<double>();
            this.leftlist = new List<double>();
            GetMinPoint(list);

            // For example, with hoffset 100 and Left values 30 and 50, the shift becomes 70, and
            // the items land at 100 and 120.
            if (leftlist.Count > 0)
            {
                hoffset = hoffset - leftlist.Min();
            }
            if (toplist.Count > 0)
            {
                voffset = voffset - toplist.Min();
            }
            // Changes the caller's WorkItemValue objects in place; the values are not copied.
            ModifyItem(list, hoffset, voffset);
        }

        #region IActionCommand Members

        public void Execute()
        {
            // removals stays null until the first Undo, so only the first Execute creates items.
            if (removals == null)
            {
                AroundCanvas.CreateWorkItemByItemValue(null, list, -1);
            }
            else
            {
                removals.ForEach(removal => removal.Undo());
            }
        }

        public void Undo()
        {
            removals = WorkspaceHelper.RemoveComponentRec(list, AroundCanvas);
        }

        #endregion

        #region Private methods

        private void ModifyItem(List<WorkItemValue> list, double hoffset, double voffset)
        {
            foreach (WorkItemValue val in list)
            {
                // the values of one item (one for each of its stubs) keep sharing one id
                if (!this.newIds.ContainsKey(val.ComponentID))
                {
                    this.newIds[val.ComponentID] = Guid.NewGuid().ToString();
                }
                val.ComponentID = this.newIds[val.ComponentID];
                val.Left = val.Left + hoffset;
                val.Top = val.Top + voffset;

                ModifyItem(val.WorkItemList, hoffset, voffset);
            }
        }

        #endregion
    }
}
