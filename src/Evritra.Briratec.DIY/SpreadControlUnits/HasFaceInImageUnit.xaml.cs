namespace Evritra.Briratec.DIY.SpreadControlUnits
{

    using Evritra.Briratec.DIY.SpreadControlls;

    /// <summary>
    /// The unit of checked image and OSD has face.
    /// </summary>
    public partial class HasFaceInImageUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HasFaceInImageUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">Parent Container.</param>
        /// <param name="entityData">Entity Data.</param>
        public HasFaceInImageUnit(SpreadContainer parentContainer, HasFaceInImageEntity entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            this.SpreadUnitEntity.EntityData = entityData;

            base.ConnectorStub = this.ConnectorStub;
            // The grid binds to the unit entity, not to entityData directly.
            this.containerGrid.DataContext = SpreadUnitEntity;
            // The label shows the success text only when ValidateResult is true. Otherwise it
            // shows the failure text.
            if (entityData.ValidateResult)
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
