using System.Windows;

namespace Evritra.Briratec.Entity.Graph
{
    /// <summary>
    /// A graphical element that finds its own point nearest to a hit point.
    /// </summary>
    public interface IHitTesting
    {
        Point HitTestingByPoint(Point hitPoint);
    }
}
