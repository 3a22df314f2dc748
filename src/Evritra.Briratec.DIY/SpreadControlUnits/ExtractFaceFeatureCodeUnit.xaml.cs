using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// The panel of the ExtractFaceFeatureCode action; its EntityData (0) goes to the script as it is.
    /// </summary>
    public partial class ExtractFaceFeatureCodeUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtractFaceFeatureCodeUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entityData">The entity data.</param>
        public ExtractFaceFeatureCodeUnit(SpreadContainer parentContainer, SpreadUnitEntitiesBase entityData)
            : base(parentContainer, entityData)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.contentBlock.Content = "提取人脸特征码";
        }
    }
}
