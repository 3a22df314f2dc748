using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// The delay slider of the lock notification: it sets the seconds the notification waits (Second).
    ///     It has no connector stub.
    /// </summary>
    public partial class TrackBarUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrackBarUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The lock notification entity, shared with the two LockDesktopNotificationUnits.</param>
        public TrackBarUnit(SpreadContainer parentContainer, LockDesktopNotificationEntity entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            this.containerGrid.DataContext = entity;
        }
    }
}
