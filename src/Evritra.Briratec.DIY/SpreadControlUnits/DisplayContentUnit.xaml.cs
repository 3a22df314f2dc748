using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// One branch of the DisplayScreen component: EntityData 0 is the lid opened, 1 the lid closed.
    /// </summary>
    public partial class DisplayContentUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayContentUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The entity whose EntityData selects the branch.</param>
        public DisplayContentUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            if ((int)entity.EntityData == 0)
            {
                this.contentBlock.Content = "打开屏幕";
            }
            else if ((int)entity.EntityData == 1)
            {
                this.contentBlock.Content = "合上屏幕";
            }
        }
    }
}
