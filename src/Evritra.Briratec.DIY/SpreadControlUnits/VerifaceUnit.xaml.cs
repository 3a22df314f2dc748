using System.Windows;
using Evritra.Briratec.DIY.SpreadControlls;
using Evritra.Briratec.Entity;
using System.Windows.Controls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// VerifaceUnit
    /// </summary>
    public partial class VerifaceUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerifaceUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The entity.</param>
        public VerifaceUnit(SpreadContainer parentContainer, VerifaceEntity entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the markup stub exists when it is handed to the
            // base.
            base.ConnectorStub = ConnectorStub;
            // The label is set once from ValidateResult and is not bound, so later changes to the
            // entity do not update it.
            if (entity.ValidateResult)
            {
                contentBlock.Content = "成功";
            }
            else
            {
                contentBlock.Content = "失败";
            }
        }
    }
}
