using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// A connector of a WorkItem (its input and output stubs) or of a spread unit (the unit's output stub).
    ///     Dragging from it draws a connection to another stub; the DualConnections joined to it follow its Position.
    /// </summary>
    public class ConnectorStub : Control, INotifyPropertyChanged
    {
        private static readonly ControlTemplate StubTemplate = CreateStubTemplate();

        private readonly List<DualConnection> connections = new List<DualConnection>();
        private readonly List<ConnectorStub> pairConnectorStubs = new List<ConnectorStub>();
        private SpreadUnitEntitiesBase entityData;
        private Point lastPosition;
        private bool isDragStarting;

        public ConnectorStub()
        {
            this.Template = StubTemplate;
            this.Width = 12;
            this.Height = 12;
            this.HorizontalAlignment = HorizontalAlignment.Right;
            this.VerticalAlignment = VerticalAlignment.Center;
            this.Cursor = Cursors.Hand;
            this.Background = Brushes.Transparent;
            // every stub but the WorkItem's input stub gives the output signal
            this.ConnectorFunction = ConnectorFunction.Output;
            this.SerialNumber = Guid.NewGuid().ToString();

            this.Loaded += (s, e) =>
                {
                    this.LayoutUpdated -= this.ConnectorStub_LayoutUpdated;
                    this.LayoutUpdated += this.ConnectorStub_LayoutUpdated;
                };
            this.Unloaded += (s, e) => this.LayoutUpdated -= this.ConnectorStub_LayoutUpdated;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the WorkItem that owns this stub.
        /// </summary>
        public WorkItem ParentWorkItem { get; set; }

        /// <summary>
        /// Gets the spread unit that holds this stub, or null for the stubs of the WorkItem and of the SpreadContainer.
        /// </summary>
        public SpreadUnitBase ParentUnitBase
        {
            get
            {
                DependencyObject parent = this.Parent;
                while (parent != null && !(parent is SpreadUnitBase))
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                return parent as SpreadUnitBase;
            }
        }

        /// <summary>
        /// Gets or sets the entity data the stub carries; a stub of a spread unit carries its unit's entity.
        /// </summary>
        public SpreadUnitEntitiesBase EntityData
        {
            get
            {
                SpreadUnitBase unit = this.ParentUnitBase;
                if (this.entityData == null && unit != null)
                {
                    return unit.SpreadUnitEntity;
                }
                return this.entityData;
            }
            set { this.entityData = value; }
        }

        /// <summary>
        /// Gets or sets the index of the stub: -1 is the WorkItem's output stub, -2 the "continue" stub, 0 or more a unit's index.
        /// </summary>
        public int SerialIndex { get; set; }

        /// <summary>
        /// Gets the key that tells this stub from every other one.
        /// </summary>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// Gets or sets whether the stub takes the input or gives the output signal.
        /// </summary>
        public ConnectorFunction ConnectorFunction { get; set; }

        /// <summary>
        /// Gets the centre of the stub in the coordinates of the WorkaroundCanvas.
        /// </summary>
        public Point Position
        {
            get
            {
                WorkaroundCanvas canvas = this.FindWorkaroundCanvas();
                if (canvas == null)
                {
                    return new Point();
                }
                return this.TransformToAncestor(canvas).Transform(new Point(this.ActualWidth / 2, this.ActualHeight / 2));
            }
        }

        /// <summary>
        /// Gets the connections joined to this stub.
        /// </summary>
        public List<DualConnection> Connections
        {
            get { return this.connections; }
        }

        /// <summary>
        /// Gets the stubs at the other end of this stub's connections.
        /// </summary>
        public List<ConnectorStub> PairConnectorStubs
        {
            get { return this.pairConnectorStubs; }
        }

        #endregion

        #region Connecting

        /// <summary>
        /// Pairs this stub with the stub at the other end of a connection, and tells the WorkItem at the input end.
        /// </summary>
        /// <param name="connectorStub">The stub at the other end</param>
        public void RegisterConnectingConnectorStub(ConnectorStub connectorStub)
        {
            if (this.pairConnectorStubs.Contains(connectorStub))
            {
                return;
            }
            this.pairConnectorStubs.Add(connectorStub);
            if (!connectorStub.pairConnectorStubs.Contains(this))
            {
                connectorStub.pairConnectorStubs.Add(this);
            }

            ConnectorStub input = this.ConnectorFunction == ConnectorFunction.Input ? this : connectorStub;
            ConnectorStub output = input == this ? connectorStub : this;
            if (input.ParentWorkItem != null)
            {
                input.ParentWorkItem.DoWarrantorResponse(output);
            }
        }

        /// <summary>
        /// Parts this stub from the stub at the other end of a connection, and tells the WorkItem at the input end.
        /// </summary>
        /// <param name="connectorStub">The stub at the other end</param>
        public void UnRegisterConnectingConnectorStub(ConnectorStub connectorStub)
        {
            if (!this.pairConnectorStubs.Remove(connectorStub))
            {
                return;
            }
            connectorStub.pairConnectorStubs.Remove(this);

            ConnectorStub input = this.ConnectorFunction == ConnectorFunction.Input ? this : connectorStub;
            ConnectorStub output = input == this ? connectorStub : this;
            if (input.ParentWorkItem != null)
            {
                input.ParentWorkItem.DoWhenWarranteeEscaped(output);
            }
        }

        /// <summary>
        /// Finds the connection of this stub whose other end is the given stub.
        /// </summary>
        /// <param name="connectorStub">The stub at the other end</param>
        /// <returns>The connection, or null if there is none.</returns>
        public DualConnection FindConnectionWith(ConnectorStub connectorStub)
        {
            return this.connections.FirstOrDefault(c => c.Source == connectorStub || c.Sink == connectorStub);
        }

        #endregion

        #region Look

        /// <summary>
        /// Shows the stub in the look of its state.
        /// </summary>
        /// <param name="connectorType">Null hides the fill, Normal and Event highlight the stub, Output shows a resting output stub.</param>
        public void SetConnectorStubBackground(ConnectorType connectorType)
        {
            switch (connectorType)
            {
                case ConnectorType.Normal:
                    this.Background = Brushes.LimeGreen;
                    break;
                case ConnectorType.Event:
                    this.Background = Brushes.Orange;
                    break;
                case ConnectorType.Output:
                    this.Background = Brushes.LightGray;
                    break;
                default:
                    this.Background = Brushes.Transparent;
                    break;
            }
        }

        /// <summary>
        /// Plays a short wave on the stub: it swells when a connection is joined and shrinks when one is parted.
        /// </summary>
        /// <param name="isJoining">true when a connection is joined, false when it is parted</param>
        public void BeginWaveAnimation(bool isJoining)
        {
            ScaleTransform scale = new ScaleTransform();
            this.RenderTransformOrigin = new Point(0.5, 0.5);
            this.RenderTransform = scale;

            DoubleAnimation wave = new DoubleAnimation
                                       {
                                           From = 1,
                                           To = isJoining ? 1.8 : 0.4,
                                           Duration = new Duration(TimeSpan.FromSeconds(0.3)),
                                           AutoReverse = true,
                                           FillBehavior = FillBehavior.Stop
                                       };
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, wave);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, wave);
        }

        private static ControlTemplate CreateStubTemplate()
        {
            FrameworkElementFactory ellipse = new FrameworkElementFactory(typeof(Ellipse));
            ellipse.SetValue(Shape.FillProperty, new TemplateBindingExtension(BackgroundProperty));
            ellipse.SetValue(Shape.StrokeProperty, Brushes.Gray);
            ellipse.SetValue(Shape.StrokeThicknessProperty, 1.5);

            ControlTemplate template = new ControlTemplate(typeof(ConnectorStub)) { VisualTree = ellipse };
            template.Seal();
            return template;
        }

        #endregion

        #region Dragging a connection

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (this.FindWorkaroundCanvas() != null)
            {
                this.isDragStarting = true;
                this.CaptureMouse();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The first move with the button held hands the drag to a ConnectorAdorner, which draws the line and makes the connection.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this.isDragStarting)
            {
                return;
            }
            this.isDragStarting = false;
            this.ReleaseMouseCapture();

            WorkaroundCanvas canvas = this.FindWorkaroundCanvas();
            if (e.LeftButton == MouseButtonState.Pressed && canvas != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(canvas);
                if (layer != null)
                {
                    layer.Add(new ConnectorAdorner(canvas, this));
                    e.Handled = true;
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (this.isDragStarting)
            {
                this.isDragStarting = false;
                this.ReleaseMouseCapture();
            }
        }

        #endregion

        private WorkaroundCanvas FindWorkaroundCanvas()
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is WorkaroundCanvas))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as WorkaroundCanvas;
        }

        private void ConnectorStub_LayoutUpdated(object sender, EventArgs e)
        {
            Point position = this.Position;
            if (position != this.lastPosition)
            {
                this.lastPosition = position;
                this.OnPropertyChanged("Position");
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
