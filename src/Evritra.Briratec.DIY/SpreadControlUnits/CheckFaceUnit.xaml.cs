using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for CheckFaceUnit.xaml
    /// </summary>
    public partial class CheckFaceUnit : SpreadUnitBase
    {
        /// <summary>
        /// This constructor takes no container or entity, unlike the other units.
        /// </summary>
        public CheckFaceUnit()
        {
        }
    }
}
