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
    /// Interaction logic for SetVolumeUnit.xaml
    /// </summary>
    public partial class SetVolumeUnit : SpreadUnitBase
    {        
    }
}
