/*
 * Builds a spread unit from a RangeSliderEntity with no logic beyond its markup: the base
 * constructor gets the entity, then the visual tree is created and its connector stub is handed to
 * the base class.
 */
using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Common;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Interaction logic for LockScreenUnit.xaml
    /// </summary>
    public partial class LockScreenUnit : SpreadUnitBase
    {
        public LockScreenUnit(SpreadContainer parentContainer, RangeSliderEntity setVolumeEntity)
            : base(parentContainer, setVolumeEntity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
        }
    }
}
