namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// An element that is dragged from the toolbox onto the workaround.
    /// </summary>
    public interface IDragElementExt
    {
    }
}
