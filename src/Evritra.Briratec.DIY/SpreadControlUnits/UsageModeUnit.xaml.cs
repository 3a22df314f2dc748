using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// One branch of the UsageMode component: EntityData 0 is the normal mode, 1 the movie mode, 2 the intelligent mode.
    /// </summary>
    public partial class UsageModeUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsageModeUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The entity whose EntityData selects the branch.</param>
        public UsageModeUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            if ((int)entity.EntityData == 0)
            {
                this.contentBlock.Content = "普通模式";
            }
            else if ((int)entity.EntityData == 1)
            {
                this.contentBlock.Content = "影院模式";
            }
            else if ((int)entity.EntityData == 2)
            {
                this.contentBlock.Content = "智能模式";
            }
        }
    }
}
