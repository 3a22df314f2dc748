#pragma warning disable CS0436 // PasteCommand comes from the linked src/Evritra.Briratec.DIY/Commands/PasteCommand.cs, not from the referenced assembly

using System.Collections.Generic;
using System.Linq;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Xunit;

namespace Evritra.Briratec.DIY.Tests
{
    /// <summary>
    /// Pasting a copied chain. PasteCommand moves the copies and renews their ids in its constructor.
    /// Its AroundCanvas field is a WPF type, which Mono cannot load, so the tests compile
    /// src/Evritra.Briratec.DIY/Commands/PasteCommand.cs themselves (a Compile link in the csproj) against the two stand-ins below;
    /// Execute and Undo, which build WorkItems on the canvas, are not run.
    /// </summary>
    public class PasteCommandTests
    {
        private static WorkItemValue Item(string id, double left, double top, int index, params WorkItemValue[] children)
        {
            return new WorkItemValue { ComponentID = id, ComponentName = "Sleep", Left = left, Top = top, ConnectorStubIndex = index, EntityData = new SleepEntity { Second = 3 }, WorkItemList = children.ToList() };
        }

        private static IEnumerable<WorkItemValue> All(IEnumerable<WorkItemValue> items)
        {
            // Depth-first, each item before its descendants, so the chain a→b→c comes out in that
            // order.
            return items.SelectMany(i => new[] { i }.Concat(All(i.WorkItemList)));
        }

        [Fact]
        public void PastedChainStartsAtThePastePointWithNewIdsAndOwnSettings()
        {
            var copied = new List<WorkItemValue>
            {
                Item("a", 200, 120, -1, Item("b", 320, 150, -1, Item("c", 260, 300, -1)))
            };

            // as the main view pastes: a clone of what was copied
            var list = copied.Clone();
            // The constructor alone moves the items and renews their ids; Execute is never called.
            new PasteCommand(list, 50, 40);

            var pasted = All(list).ToList();
            // The head moves from (200,120) to (50,40), an offset of (-150,-80). So b goes to
            // (170,70) and c to (110,220).
            Assert.Equal(new[] { 50d, 170d, 110d }, pasted.Select(i => i.Left));
            Assert.Equal(new[] { 40d, 70d, 220d }, pasted.Select(i => i.Top));
            var ids = pasted.Select(i => i.ComponentID).ToList();
            Assert.Empty(ids.Intersect(new[] { "a", "b", "c" }));
            Assert.Equal(3, ids.Distinct().Count());
            Assert.Equal(new[] { "a", "b", "c" }, All(copied).Select(i => i.ComponentID));
            Assert.Equal(3, ((SleepEntity)pasted[2].EntityData).Second);
            // The clone copies entity data, so editing a pasted item cannot change the copied one.
            Assert.NotSame(All(copied).Last().EntityData, pasted[2].EntityData);
        }

        [Fact]
        public void ValuesOfOneItemKeepSharingTheirNewId()
        {
            // an item with two unit stubs is copied as one value per stub, both with the item's id
            var copied = new List<WorkItemValue>
            {
                Item("if", 10, 10, 0, Item("yes", 100, 0, -1)),
                Item("if", 10, 10, 1, Item("no", 100, 80, -1))
            };

            // There is no clone here, so the copied list itself is checked after the move.
            new PasteCommand(copied, 0, 0);

            // Values that shared an id still share one new id, so the item stays one item with two
            // stubs.
            Assert.Equal(copied[0].ComponentID, copied[1].ComponentID);
            Assert.NotEqual("if", copied[0].ComponentID);
        }
    }
}

namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// Stands in for the WPF canvas in the linked PasteCommand; it is found before the real one only from that namespace.
    /// </summary>
    public class WorkaroundCanvas
    {
        /// <summary>
        /// Empty because it is needed only for the linked file to compile; Execute and Undo are not
        /// run.
        /// </summary>
        public void CreateWorkItemByItemValue(object item, List<WorkItemValue> list, int index)
        {
        }
    }

    /// <summary>
    /// Stands in for the WPF-bound WorkspaceHelper in the linked PasteCommand.
    /// </summary>
    public static class WorkspaceHelper
    {
        /// <summary>
        /// Always empty, since no removal happens in these tests.
        /// </summary>
        public static List<IActionCommand> RemoveComponentRec(List<WorkItemValue> list, WorkaroundCanvas canvas)
        {
            return new List<IActionCommand>();
        }
    }
}
