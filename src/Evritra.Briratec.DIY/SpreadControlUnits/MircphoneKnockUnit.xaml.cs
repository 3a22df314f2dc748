/*
 * Sets the unit's label from a language resource chosen by the entity's integer EntityData. The
 * values 2 and 3 each pick their own string, and any other value leaves the label as the markup
 * defines it.
 */
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;


namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// MircphoneKnockUnit.xaml
    /// </summary>
    public partial class MircphoneKnockUnit : SpreadUnitBase
    {
        public MircphoneKnockUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            // EntityData is unboxed as int, so it must hold an integer.
            if ((int)entity.EntityData == 2)
            {
                contentBlock.Content = LanguageResourceHelper.RetrieveValue("Builder_Component_Micro2");
            }
            else if ((int)entity.EntityData == 3)
            {
                contentBlock.Content = LanguageResourceHelper.RetrieveValue("Builder_Component_Micro3");
            }
        }

    }
}
