namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// An edit of the workaround that the history can undo and redo.
    /// </summary>
    public interface IActionCommand
    {
        void Execute();

        void Undo();
    }
}
