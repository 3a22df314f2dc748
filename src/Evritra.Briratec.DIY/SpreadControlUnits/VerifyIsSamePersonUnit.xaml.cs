using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// One branch of the VerifyIsSamePerson (same person in two photos) condition: ValidateResult true or false.
    /// </summary>
    public partial class VerifyIsSamePersonUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyIsSamePersonUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The entity.</param>
        public VerifyIsSamePersonUnit(SpreadContainer parentContainer, VerifyIsSamePersonEntity entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            if (entity.ValidateResult)
            {
                this.contentBlock.Content = "成功";
            }
            else
            {
                this.contentBlock.Content = "失败";
            }
        }
    }
}
