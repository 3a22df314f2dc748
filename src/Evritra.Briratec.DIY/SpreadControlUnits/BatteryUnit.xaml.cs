namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    using System.Windows;
    using System.Windows.Controls;
    using Evritra.Briratec.Common;
    using Evritra.Briratec.DIY.SpreadControlls;

    /// <summary>
    /// Battery Unit Class.
    /// </summary>
    public partial class BatteryUnit : SpreadUnitBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BatteryUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">Parent Container.</param>
        /// <param name="batteryEntity">Battery Information.</param>
        public BatteryUnit(SpreadContainer parentContainer, BatteryEntity batteryEntity)
            : base(parentContainer, batteryEntity)
        {
            this.InitializeComponent();
            // The base class works through its own ConnectorStub, so it is pointed at the stub
            // declared in this unit's XAML.
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = this.SpreadUnitEntity;
            this.Loaded += (s, e) =>
            {
                // The unit at serial index 0 cannot be subtracted. Hidden rather than Collapsed
                // keeps the button's space, so the layout does not shift.
                if (this.ConnectorStub.SerialIndex == 0)
                {
                    this.subtract.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.subtract.Visibility = Visibility.Visible;
                }

                // The column is synced once from the current slider values before the change
                // handlers are attached.
                this.WiringColumn.Width = this.UpperSlider.Value - this.LowerSlider.Value;
                Canvas.SetLeft(this.WiringColumn, this.LowerSlider.Value);
                this.LowerSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.LowerSlider_ValueChanged);
                this.UpperSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.UpperSlider_ValueChanged);
            };
        }

        /// <summary>
        /// Event handling of Lower Slider which is Value Changed.
        /// </summary>
        /// <param name="sender">Lower Slider.</param>
        /// <param name="e">Event args.</param>
        private void LowerSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // Keeps Upper >= Lower. For example, Lower 30 and Upper 20 give Upper 30, width 0 and
            // left 30. Setting Upper raises its handler, but Min leaves Lower unchanged, so the
            // two handlers do not keep calling each other.
            this.UpperSlider.Value = System.Math.Max(this.UpperSlider.Value, this.LowerSlider.Value);
            this.WiringColumn.Width = this.UpperSlider.Value - this.LowerSlider.Value;
            Canvas.SetLeft(this.WiringColumn, this.LowerSlider.Value);
        }

        /// <summary>
        /// Event handling of Upper Slider which is Value Changed.
        /// </summary>
        /// <param name="sender">Upper Slider.</param>
        /// <param name="e">Event args.</param>
        private void UpperSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // Pushes Lower down to Upper when they cross, e.g. Upper 10 and Lower 25 give Lower
            // 10. Changing Lower raises LowerSlider_ValueChanged, which moves the left edge, so
            // Left is not set here.
            this.LowerSlider.Value = System.Math.Min(this.UpperSlider.Value, this.LowerSlider.Value);
            this.WiringColumn.Width = this.UpperSlider.Value - this.LowerSlider.Value;
        }

        /// <summary>
        /// subtract Button click event.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event args.</param>
        private void subtract_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The serial index tells the container which unit was clicked.
            this.OnSubtractClicked(sender, new CustomEventArgs<int>(this.ConnectorStub.SerialIndex));
        }

        /// <summary>
        /// lower slide preview mouse down.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event args.</param>
        private void LowerSlider_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The slider being pressed is raised above the other, so its thumb can be reached
            // where the two overlap.
            Panel.SetZIndex(this.LowerSlider, 1);
            Panel.SetZIndex(this.UpperSlider, 0);
        }

        /// <summary>
        /// upper slide preview mouse down.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event args.</param>
        private void UpperSlider_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Panel.SetZIndex(this.LowerSlider, 0);
            Panel.SetZIndex(this.UpperSlider, 1);
        }
    }
}
