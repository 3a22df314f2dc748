using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// SwitchUserUnit.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchUserUnit : SpreadUnitBase
    {
        /// <summary>
        /// Uses the parameterless base, so no container or entity is set and no ConnectorStub is
        /// handed over.
        /// </summary>
        public SwitchUserUnit()
            : base()
        {
            InitializeComponent();
        }
    }
}
