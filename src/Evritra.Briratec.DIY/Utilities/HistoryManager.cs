using System.Collections.Generic;
using Evritra.Briratec.DIY.Commands;

namespace Evritra.Briratec.DIY.Utilities
{
    /// <summary>
    /// Keeps the edits done on the workaround, so that they can be undone and redone.
    /// </summary>
    public static class HistoryManager
    {
        private static readonly Stack<IActionCommand> UndoStack = new Stack<IActionCommand>();
        private static readonly Stack<IActionCommand> RedoStack = new Stack<IActionCommand>();

        /// <summary>
        /// Records an edit that has been done; the undone edits can no longer be redone.
        /// </summary>
        /// <param name="command">The edit</param>
        public static void RegisterCommand(IActionCommand command)
        {
            UndoStack.Push(command);
            RedoStack.Clear();
        }

        /// <summary>
        /// Undoes the last edit.
        /// </summary>
        public static void Undo()
        {
            if (UndoStack.Count > 0)
            {
                IActionCommand command = UndoStack.Pop();
                command.Undo();
                RedoStack.Push(command);
            }
        }

        /// <summary>
        /// Does again the last undone edit.
        /// </summary>
        public static void Redo()
        {
            if (RedoStack.Count > 0)
            {
                IActionCommand command = RedoStack.Pop();
                command.Execute();
                UndoStack.Push(command);
            }
        }

        /// <summary>
        /// Forgets every edit, e.g. when the workaround is cleared or another project is opened.
        /// </summary>
        public static void Clear()
        {
            UndoStack.Clear();
            RedoStack.Clear();
        }
    }
}
