/*
 * Hosts the expandable panel of a work item: SpreadUnitBase controls, each with a ConnectorStub,
 * are stacked in containerPanel and kept in SpreadUnitList, built by AddSpreadUnit according to
 * the component's ComponentType. Added units get their stub tied to the parent work item and
 * numbered by SerialIndex, which RemoveSpreadUnit renumbers after a removal. Components flagged
 * IsMultiple also show an add button that calls AddSpreadUnit with no data and an extra
 * continueConnectorStub with SerialIndex -2, which ConnectorStubList appends after the unit stubs.
 * CollapseAnimation and ExtentionAnimation share pointMap: collapsing hides the panel and parks
 * connected stubs at fixed offsets after saving their margins, and expanding restores those
 * margins and shows the panel. SizeChanged reshapes the clip and border geometry from this
 * control's size and the parent work item's size.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Evritra.Briratec.DeskTop.Common;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Input;
using Evritra.Briratec.DIY.Properties;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.DIY.SpreadControlUnits;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.Common;
using Evritra.Briratec.Entity.Enums;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace Evritra.Briratec.DIY.SpreadControlls
{
    public partial class SpreadContainer : UserControl
    {
        /// <summary>
        /// Units in the order they were added. In most branches of AddSpreadUnit, SerialIndex is
        /// set from a unit's position here, and RemoveSpreadUnit renumbers against this list. The
        /// same units are also children of containerPanel, which can hold extra controls such as
        /// photo pickers and check boxes, so indexes in the two collections can differ.
        /// </summary>
        public List<SpreadUnitBase> SpreadUnitList { get; private set; }
        /// <summary>
        /// Built anew on every read, so changes to the returned list do not reach the container. It
        /// holds the stubs of units whose HasConnector is true, in SpreadUnitList order, followed
        /// by continueConnectorStub for multiple components. Its Count is also used to number the
        /// lock-desktop notification stubs.
        /// </summary>
        public List<ConnectorStub> ConnectorStubList
        {
            get
            {
                List<ConnectorStub> connectorStubList = (from spreadUnitBase in SpreadUnitList
                                                         where spreadUnitBase.HasConnector
                                                         select spreadUnitBase.ConnectorStub).ToList();
                // The continue stub goes last. For example, a multiple component with two units
                // that have connectors yields [unit0 stub, unit1 stub, continue stub].
                if (Component.IsMultiple)
                {
                    connectorStubList.Add(continueConnectorStub);
                }
                return connectorStubList;
            }
        }

        /// <summary>
        /// Set by the constructor. Its IsMultiple and ComponentType decide which controls are shown
        /// and which units AddSpreadUnit builds.
        /// </summary>
        public ComponentEntity Component{ get; set; }
        /// <summary>
        /// Passed on to each added stub's ParentWorkItem and read by SpreadContainer_SizeChanged
        /// for the parent's size. The constructor sets it before any resize handler is attached.
        /// </summary>
        public WorkItem ParentWorkItem { get; set; }
        /// <summary>
        /// Original margins of connected stubs, keyed by SerialNumber, written by CollapseAnimation
        /// and read by ExtentionAnimation. No code here removes entries, so a stub's first saved
        /// margin is the one restored on every later expand.
        /// </summary>
        Dictionary<string, Thickness> pointMap = new Dictionary<string, Thickness>();

        /// <summary>
        /// Needs a non-null component, because IsMultiple is read from it straight away.
        /// InitializeComponent must run first because the named XAML elements
        /// continueConnectorStub, btnAdd and containerGrid are used right after it.
        /// </summary>
        public SpreadContainer(WorkItem parentWorkItem, ComponentEntity component)
        {
            InitializeComponent();
            this.SpreadUnitList = new List<SpreadUnitBase>();
            this.ParentWorkItem = parentWorkItem;

            // Only multiple components keep the continue stub. It gets no entity data and
            // SerialIndex -2, the value CollapseAnimation has its own parked position for.
            if (component.IsMultiple)
            {
                continueConnectorStub.ParentWorkItem = parentWorkItem;
                continueConnectorStub.EntityData = null;
                continueConnectorStub.SerialIndex = -2;
            }
            else
            {
                // Single components have no add button and no continue stub, so both are
                // collapsed.
                btnAdd.Visibility = Visibility.Collapsed;
                continueConnectorStub.Visibility = Visibility.Collapsed;
            }

            this.Component = component;
            // Bindings inside containerGrid resolve against the component.
            this.containerGrid.DataContext = component;
            // The handlers are attached last, after Component and ParentWorkItem are set, because
            // both handlers read them.
            this.SizeChanged += new SizeChangedEventHandler(this.SpreadContainer_SizeChanged);
            this.Loaded += new RoutedEventHandler(SpreadContainer_Loaded);
        }

        /// <summary>
        /// WPF raises Loaded whenever the control enters the visual tree, which can happen more
        /// than once. Each time, the drag thumb is tied to the work item, the current size is
        /// recorded and the panel is expanded.
        /// </summary>
        void SpreadContainer_Loaded(object sender, RoutedEventArgs e)
        {
            item_DragThumb.WorkItem = this.ParentWorkItem;

            // The recorded size is refreshed on each load.
            this.ExtentionWidth = this.ActualWidth;
            this.ExtentionHeight = this.ActualHeight;
            // On the first load pointMap is empty, so no margins are restored and the call only
            // makes the control visible.
            this.ExtentionAnimation();
        }

       
        /// <summary>
        /// Size taken from ActualWidth and ActualHeight when the control loads.
        /// </summary>
        public Double ExtentionWidth { get; set; }
        public Double ExtentionHeight { get; set; }

        /// <summary>
        /// Hides the container and moves each stub with at least one connection to a fixed spot
        /// relative to the top-left, saving its margin first. Stubs without connections keep their
        /// layout. ExtentionAnimation reverses this.
        /// </summary>
        public void CollapseAnimation()
        {
            // Hidden before the stubs move. ExtentionAnimation shows the container again only
            // after it has put the stubs back.
            this.Visibility = Visibility.Hidden;
            
            foreach (ConnectorStub connectorStub in ConnectorStubList.Where(c=>c.Connections.Count > 0))
            {
                // The margin is saved only the first time, so collapsing twice in a row does not
                // overwrite the original margin with the parked one.
                if (!pointMap.ContainsKey(connectorStub.SerialNumber))
                {
                    pointMap[connectorStub.SerialNumber] = connectorStub.Margin;
                }

                double top = 0;
                double left = 0;

                // Offsets are chosen by SerialIndex: 0 goes to left -45 / top 30, 1 to -45 / 0, 2
                // to -45 / -30, and the continue stub (-2) to -42 / -2. Any other index falls to
                // default and keeps both at 0, so a unit with index 3 is parked at 0 / 0.
                switch (connectorStub.SerialIndex)
                {
                    case 0:
                        top = 30;
                        left = -45;
                        break;
                    case 1:
                        top = 0;
                        left = -45;
                        break;
                    case 2:
                        top = -30;
                        left = -45;
                        break;
                    case -2:
                        top = -2;
                        left = -42;
                        break;
                    default:
                        break;
                }
                // Right and bottom are zero. With top-left alignment, left and top alone place the
                // stub.
                connectorStub.Margin = new Thickness(left, top, 0, 0);
                connectorStub.VerticalAlignment = VerticalAlignment.Top;
                connectorStub.HorizontalAlignment = HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Reverses CollapseAnimation for stubs that currently have connections. Each stub with a
        /// saved margin gets it back, along with right/center alignment, and then the container is
        /// shown. Stubs without a saved margin, such as one that gained its first connection after
        /// the collapse, are left as they are.
        /// </summary>
        public void ExtentionAnimation()
        {

            foreach (ConnectorStub connectorStub in ConnectorStubList.Where(c => c.Connections.Count > 0))
            {
                // Dictionary keys are unique, so SingleOrDefault finds at most one entry. When
                // nothing matches it yields a default pair whose Key is null, which the next check
                // detects.
                KeyValuePair<string,Thickness> toMap = pointMap.SingleOrDefault(p => p.Key == connectorStub.SerialNumber);

                if (toMap.Key!=null)
                {
                    connectorStub.Margin = toMap.Value;
                    // Alignment is not stored in pointMap. The expanded state is always
                    // right-aligned and vertically centered.
                    connectorStub.HorizontalAlignment = HorizontalAlignment.Right;
                    connectorStub.VerticalAlignment = VerticalAlignment.Center;
                }
            }
            // Shown only after the stubs are back, mirroring the hide at the start of
            // CollapseAnimation.
            this.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Detaches the SizeChanged handler attached in the constructor. Removing a newly created
        /// delegate works because delegates compare equal when they wrap the same method on the
        /// same target.
        /// </summary>
        ~SpreadContainer()
        {
            this.SizeChanged -= new SizeChangedEventHandler(this.SpreadContainer_SizeChanged);
        }

        /// <summary>
        /// With highLight true, every unit stub is painted as ConnectorType.Event and the continue
        /// stub is shown. With false, the stubs go back to Output and the continue stub is
        /// collapsed.
        /// </summary>
        public void HighLightOutputConnectorStub(bool highLight)
        {
            ConnectorType connectType = highLight ? ConnectorType.Event : ConnectorType.Output;
            Visibility visibility = highLight ? Visibility.Visible : Visibility.Collapsed;
            // Filters on a non-null ConnectorStub rather than on HasConnector as ConnectorStubList
            // does, and never touches the continue stub's background.
            foreach (SpreadUnitBase spreadUnitBase in SpreadUnitList.Where(spreadUnitBase => spreadUnitBase.ConnectorStub != null))
            {
                spreadUnitBase.ConnectorStub.SetConnectorStubBackground(connectType);
            }
            // Only multiple components have a continue stub in use; for single ones the
            // constructor collapsed it.
            if (Component.IsMultiple)
            {
                continueConnectorStub.Visibility = visibility;
            }
        }

       

        /// <summary>
        /// Builds and adds units according to Component.ComponentType. LockDesktopNotification,
        /// MircphoneKnock, DisplayScreen, UsageMode, Veriface and the three photo-verification
        /// types build a fixed set of units in the if chain. Those branches either return there or
        /// reach an early-return case in the switch, so they never get to the shared add step with
        /// a null unit. Most other types build one unit in the switch, filling in a default entity
        /// when entityData is null, and then share the add step at the end. An unknown type shows a
        /// warning and adds nothing.
        /// </summary>
        public void AddSpreadUnit(SpreadUnitEntitiesBase entityData)
        {
            SpreadUnitBase spreadUnitBase = null;
            // Builds its three units only when the container is empty. A later call falls through
            // to the switch, whose case for this type returns, so nothing more is added.
            if (Component.ComponentType == ComponentType.LockDesktopNotification)
            {
                if (this.SpreadUnitList.Count == 0)
                {
                    // A passed entity of another type gives null from the as-cast and is replaced
                    // by a new default with IsLocked 0 and Second 10.
                    LockDesktopNotificationEntity entity = entityData as LockDesktopNotificationEntity;
                    if (entity == null)
                        entity = new LockDesktopNotificationEntity { IsLocked = 0, Second = 10 };
                    else
                        entity.IsLocked = 0;
                    SpreadUnitBase unitShow = new LockDesktopNotificationUnit(this, entity);

                    // The same entity object goes to all three units. IsLocked is 0 when the show
                    // unit is built and 1 when the hidden unit and the track bar unit are built,
                    // and it stays 1 afterwards.
                    entity.IsLocked = 1;
                    SpreadUnitBase unitHidden = new LockDesktopNotificationUnit(this, entity);

                    SpreadUnitBase unitDelay = new TrackBarUnit(this, entity);

                    // List and panel order is delay, show, hidden. The delay unit gets no
                    // ParentWorkItem or SerialIndex here.
                    this.SpreadUnitList.Add(unitDelay);
                    this.containerPanel.Children.Add(unitDelay);

                    this.SpreadUnitList.Add(unitShow);
                    this.containerPanel.Children.Add(unitShow);
                    unitShow.ConnectorStub.ParentWorkItem = ParentWorkItem;
                    // Numbered from ConnectorStubList rather than SpreadUnitList, so the delay
                    // unit shifts the index only if it has a connector. If only the two
                    // notification units have connectors, a single component gives the show stub 0
                    // and the hidden stub 1. A multiple component also counts the continue stub
                    // and gives 1 and 2.
                    unitShow.ConnectorStub.SerialIndex = this.ConnectorStubList.Count - 1;

                    this.SpreadUnitList.Add(unitHidden);
                    this.containerPanel.Children.Add(unitHidden);
                    unitHidden.ConnectorStub.ParentWorkItem = ParentWorkItem;
                    unitHidden.ConnectorStub.SerialIndex = this.ConnectorStubList.Count - 1;

                    return;
                }
            }
            else if (Component.ComponentType == ComponentType.MircphoneKnock)
            {
                // Builds the pair only into an empty container, with entity values 2 and 3, so
                // their stubs get SerialIndex 0 and 1. There is no return here: control reaches
                // the switch, whose case for this type returns.
                if (this.SpreadUnitList.Count == 0)
                {
                    SpreadUnitEntitiesBase knockEntity = new SpreadUnitEntitiesBase { EntityData = 2 };
                    SpreadUnitBase knockEntityOne = new MircphoneKnockUnit(this, knockEntity);

                    SpreadUnitEntitiesBase knockEntityTwo = new SpreadUnitEntitiesBase { EntityData = 3 };
                    SpreadUnitBase knockEntityTwoEntity = new MircphoneKnockUnit(this, knockEntityTwo);

                    this.SpreadUnitList.Add(knockEntityOne);
                    this.containerPanel.Children.Add(knockEntityOne);
                    knockEntityOne.ConnectorStub.ParentWorkItem = ParentWorkItem;
                    knockEntityOne.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                    this.SpreadUnitList.Add(knockEntityTwoEntity);
                    this.containerPanel.Children.Add(knockEntityTwoEntity);
                    knockEntityTwoEntity.ConnectorStub.ParentWorkItem = ParentWorkItem;
                    knockEntityTwoEntity.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                }
            }
            else if (Component.ComponentType == ComponentType.DisplayScreen)
            {
                // Appends a pair on every call, with entity values 0 and 1. On an empty container
                // the stubs get 0 and 1, and a second call appends another pair numbered 2 and 3.
                SpreadUnitBase unitIncrease = new DisplayContentUnit(this, new SpreadUnitEntitiesBase { EntityData = 0 });
                SpreadUnitBase unitDecrease = new DisplayContentUnit(this, new SpreadUnitEntitiesBase { EntityData = 1 });
                this.SpreadUnitList.Add(unitIncrease);
                this.containerPanel.Children.Add(unitIncrease);
                unitIncrease.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitIncrease.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitDecrease);
                this.containerPanel.Children.Add(unitDecrease);
                unitDecrease.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitDecrease.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
                return;
            }
            else if (Component.ComponentType == ComponentType.UsageMode)
            {
                // Appends three units with entity values 0, 1 and 2, numbered from the current
                // list count. It then falls through to the switch, which returns for this type.
                SpreadUnitBase unitAdditional = new UsageModeUnit(this, new SpreadUnitEntitiesBase { EntityData = 0 });
                SpreadUnitBase unitConservation = new UsageModeUnit(this, new SpreadUnitEntitiesBase { EntityData = 1 });
                SpreadUnitBase unitExtreme = new UsageModeUnit(this, new SpreadUnitEntitiesBase { EntityData = 2 });
                this.SpreadUnitList.Add(unitAdditional);
                this.containerPanel.Children.Add(unitAdditional);
                unitAdditional.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitAdditional.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitConservation);
                this.containerPanel.Children.Add(unitConservation);
                unitConservation.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitConservation.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitExtreme);
                this.containerPanel.Children.Add(unitExtreme);
                unitExtreme.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitExtreme.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
            }
            else if (Component.ComponentType == ComponentType.Veriface)
            {
                // The true unit is added before the false one, so within one call the true stub's
                // SerialIndex is one lower.
                SpreadUnitBase unitTrue = new VerifaceUnit(this, new VerifaceEntity() { ValidateResult = true });
                SpreadUnitBase unitFalse = new VerifaceUnit(this, new VerifaceEntity() { ValidateResult = false });

                this.SpreadUnitList.Add(unitTrue);
                this.containerPanel.Children.Add(unitTrue);
                unitTrue.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitTrue.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitFalse);
                this.containerPanel.Children.Add(unitFalse);
                unitFalse.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitFalse.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
                return;
            }
            else if (Component.ComponentType == ComponentType.VerifyIsSamePerson)
            {
                // Two entities with opposite ValidateResult back the true and false units. The
                // copy below and the picker handlers write photo paths and the auto-attachment
                // flag to both, keeping them in step.
                VerifyIsSamePersonEntity entityTrue = new VerifyIsSamePersonEntity { ValidateResult = true };
                SpreadUnitBase unitTrue = new VerifyIsSamePersonUnit(this, entityTrue);

                VerifyIsSamePersonEntity entityFalse = new VerifyIsSamePersonEntity { ValidateResult = false };
                SpreadUnitBase unitFalse = new VerifyIsSamePersonUnit(this, entityFalse);

                // Settings from a passed entity are copied onto both new entities; entityData
                // itself is not kept.
                if (entityData != null)
                {
                    entityTrue.FirstPersonPhoto = (entityData as VerifyIsSamePersonEntity).FirstPersonPhoto;
                    entityTrue.SecondPersonPhoto = (entityData as VerifyIsSamePersonEntity).SecondPersonPhoto;
                    entityTrue.IsAutoAttachment = (entityData as VerifyIsSamePersonEntity).IsAutoAttachment;

                    entityFalse.FirstPersonPhoto = (entityData as VerifyIsSamePersonEntity).FirstPersonPhoto;
                    entityFalse.SecondPersonPhoto = (entityData as VerifyIsSamePersonEntity).SecondPersonPhoto;
                    entityFalse.IsAutoAttachment = (entityData as VerifyIsSamePersonEntity).IsAutoAttachment;
                }

                // File picker for the first photo. Its content is bound to entityTrue only, but
                // the browse handler writes the chosen path into both entities.
                ContentControl phoneOne = new ContentControl();
                phoneOne.Width = 180;
                phoneOne.Height = 24;
                phoneOne.Margin = new Thickness(-10, 5, 0, 0);
                Binding bingdingPath1 = new Binding();
                bingdingPath1.Path = new PropertyPath("FirstPersonPhoto");
                bingdingPath1.Source = entityTrue;
                phoneOne.SetBinding(ContentControl.ContentProperty, bingdingPath1);
                // The handlers look up parts named btnAttach, borderText and borderButton in the
                // template this style supplies. Tag carries the browse caption resource.
                phoneOne.Tag = Application.Current.FindResource("Builder_SpreadControlUnits_Browse");
                phoneOne.Style = Application.Current.FindResource("CustomOpenFileDialog") as Style;
                containerPanel.Children.Add(phoneOne);
                // Template parts can only be found once the template is applied, which has
                // happened by Loaded, so the button is wired there. The handler removes itself
                // first, so a later reload does not attach a second Click handler. The variable is
                // declared before the assignment so the delegate can refer to itself.
                RoutedEventHandler attachPhoneOne = null;
                phoneOne.Loaded += attachPhoneOne = delegate
                {
                    phoneOne.Loaded -= attachPhoneOne;
                    object obj = phoneOne.Template.FindName("btnAttach", phoneOne);
                    (obj as Button).Click += (send, e2) =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        bool? result = dialog.ShowDialog();
                        // Only a confirmed dialog (ShowDialog returning true) changes the paths;
                        // cancelling keeps the old ones.
                        if (result == true && result.HasValue)
                        {
                            entityTrue.FirstPersonPhoto = dialog.FileName;
                            entityFalse.FirstPersonPhoto = dialog.FileName;
                        }
                    };
                };
                // Same picker built for the second photo, bound to entityTrue.SecondPersonPhoto.
                ContentControl phoneTwo = new ContentControl();
                phoneTwo.Width = 180;
                phoneTwo.Height = 24;
                phoneTwo.Margin = new Thickness(-10, 5, 0, 0);
                Binding bingdingPath2 = new Binding();
                bingdingPath2.Path = new PropertyPath("SecondPersonPhoto");
                bingdingPath2.Source = entityTrue;
                phoneTwo.SetBinding(ContentControl.ContentProperty, bingdingPath2);
                phoneTwo.Tag = Application.Current.FindResource("Builder_SpreadControlUnits_Browse");
                phoneTwo.Style = Application.Current.FindResource("CustomOpenFileDialog") as Style;
                containerPanel.Children.Add(phoneTwo);
                RoutedEventHandler attachPhoneTwo = null;
                phoneTwo.Loaded += attachPhoneTwo = delegate
                {
                    phoneTwo.Loaded -= attachPhoneTwo;
                    object obj = phoneTwo.Template.FindName("btnAttach", phoneTwo);
                    (obj as Button).Click += (send, e2) =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        bool? result = dialog.ShowDialog();
                        if (result == true && result.HasValue)
                        {
                            entityTrue.SecondPersonPhoto = dialog.FileName;
                            entityFalse.SecondPersonPhoto = dialog.FileName;
                        }
                    };
                };
                // IsChecked binds two-way by default, so checking the box updates
                // entityTrue.IsAutoAttachment. The Click handler copies the same value into
                // entityFalse.
                CheckBox chbGetAttachmentFromUpwardWorkItem = new CheckBox();
                Binding bingdingPath3 = new Binding();
                bingdingPath3.Path = new PropertyPath("IsAutoAttachment");
                bingdingPath3.Source = entityTrue;
                chbGetAttachmentFromUpwardWorkItem.SetBinding(ToggleButton.IsCheckedProperty, bingdingPath3);
                chbGetAttachmentFromUpwardWorkItem.Foreground = Brushes.White;
                chbGetAttachmentFromUpwardWorkItem.Content = Application.Current.FindResource("Builder_SpreadControlUnits_FromForwardAttachment");
                chbGetAttachmentFromUpwardWorkItem.Margin = new Thickness(10, 10, 0, 0);
                chbGetAttachmentFromUpwardWorkItem.Click += delegate(object send, RoutedEventArgs e)
                {
                    entityFalse.IsAutoAttachment = chbGetAttachmentFromUpwardWorkItem.IsChecked.Value;
                    // Checking greys the second picker's text and button borders to RGB
                    // 190,190,190 and disables its browse button. Unchecking restores white
                    // backgrounds and re-enables the button.
                    if (chbGetAttachmentFromUpwardWorkItem.IsChecked.Value)
                    {
                        (phoneTwo.Template.FindName("borderText", phoneTwo) as Border).Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                        (phoneTwo.Template.FindName("btnAttach", phoneTwo) as Button).IsEnabled = false;
                        (phoneTwo.Template.FindName("borderButton", phoneTwo) as Border).Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                    }
                    else
                    {
                        (phoneTwo.Template.FindName("borderText", phoneTwo) as Border).Background = Brushes.White;
                        (phoneTwo.Template.FindName("btnAttach", phoneTwo) as Button).IsEnabled = true;
                        (phoneTwo.Template.FindName("borderButton", phoneTwo) as Border).Background = Brushes.White;
                    }
                };
                // Panel order is picker one, picker two, check box, then the true and false units.
                // Only the two units enter SpreadUnitList, so their SerialIndex values count
                // units, not panel children.
                containerPanel.Children.Add(chbGetAttachmentFromUpwardWorkItem);

                this.SpreadUnitList.Add(unitTrue);
                this.containerPanel.Children.Add(unitTrue);
                unitTrue.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitTrue.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitFalse);
                this.containerPanel.Children.Add(unitFalse);
                unitFalse.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitFalse.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
                return;
            }
            else if (Component.ComponentType == ComponentType.HasFaceInImage)
            {
                // Same pattern as the two-photo branch, but with a single image path. Both
                // entities share PhotoImagePath and IsAutoAttachment.
                HasFaceInImageEntity entityTrue = new HasFaceInImageEntity { ValidateResult = true };
                SpreadUnitBase unitTrue = new HasFaceInImageUnit(this, entityTrue);
                HasFaceInImageEntity entityFalse = new HasFaceInImageEntity { ValidateResult = false };
                SpreadUnitBase unitFalse = new HasFaceInImageUnit(this, entityFalse);
                // A passed entity's path and flag are copied into both new entities.
                if (entityData != null)
                {
                    entityTrue.PhotoImagePath = (entityData as HasFaceInImageEntity).PhotoImagePath;
                    entityTrue.IsAutoAttachment = (entityData as HasFaceInImageEntity).IsAutoAttachment;

                    entityFalse.PhotoImagePath = (entityData as HasFaceInImageEntity).PhotoImagePath;
                    entityFalse.IsAutoAttachment = (entityData as HasFaceInImageEntity).IsAutoAttachment;
                }

                // The only picker here, bound to entityTrue.PhotoImagePath. Its browse handler
                // writes the chosen file into both entities.
                ContentControl phoneOne = new ContentControl();
                phoneOne.Width = 180;
                phoneOne.Height = 24;
                phoneOne.Margin = new Thickness(-10, 5, 0, 0);
                Binding bingdingPath1 = new Binding();
                bingdingPath1.Path = new PropertyPath("PhotoImagePath");
                bingdingPath1.Source = entityTrue;
                phoneOne.SetBinding(ContentControl.ContentProperty, bingdingPath1);
                phoneOne.Tag = Application.Current.FindResource("Builder_SpreadControlUnits_Browse");
                phoneOne.Style = Application.Current.FindResource("CustomOpenFileDialog") as Style;
                containerPanel.Children.Add(phoneOne);
                RoutedEventHandler attachPhoneOne = null;
                phoneOne.Loaded += attachPhoneOne = delegate
                {
                    phoneOne.Loaded -= attachPhoneOne;
                    object obj = phoneOne.Template.FindName("btnAttach", phoneOne);
                    (obj as Button).Click += (send, e2) =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        bool? result = dialog.ShowDialog();
                        if (result == true && result.HasValue)
                        {
                            entityTrue.PhotoImagePath = dialog.FileName;
                            entityFalse.PhotoImagePath = dialog.FileName;
                        }
                    };
                };
                CheckBox chbGetAttachmentFromUpwardWorkItem = new CheckBox();
                Binding bingdingPath2 = new Binding();
                bingdingPath2.Path = new PropertyPath("IsAutoAttachment");
                bingdingPath2.Source = entityTrue;
                // Bound two-way to entityTrue.IsAutoAttachment. The Click handler below mirrors
                // the value into entityFalse.
                chbGetAttachmentFromUpwardWorkItem.SetBinding(ToggleButton.IsCheckedProperty, bingdingPath2);
                chbGetAttachmentFromUpwardWorkItem.Foreground = Brushes.White;
                chbGetAttachmentFromUpwardWorkItem.Content = Application.Current.FindResource("Builder_SpreadControlUnits_FromForwardAttachment");
                chbGetAttachmentFromUpwardWorkItem.Margin = new Thickness(10, 10, 0, 0);
                chbGetAttachmentFromUpwardWorkItem.Click += delegate(object send, RoutedEventArgs e)
                {
                    entityFalse.IsAutoAttachment = chbGetAttachmentFromUpwardWorkItem.IsChecked.Value;
                    // Here the check box greys and disables the single picker, not a second one.
                    if (chbGetAttachmentFromUpwardWorkItem.IsChecked.Value)
                    {
                        (phoneOne.Template.FindName("borderText", phoneOne) as Border).Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                        (phoneOne.Template.FindName("btnAttach", phoneOne) as Button).IsEnabled = false;
                        (phoneOne.Template.FindName("borderButton", phoneOne) as Border).Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                    }
                    else
                    {
                        (phoneOne.Template.FindName("borderText", phoneOne) as Border).Background = Brushes.White;
                        (phoneOne.Template.FindName("btnAttach", phoneOne) as Button).IsEnabled = true;
                        (phoneOne.Template.FindName("borderButton", phoneOne) as Border).Background = Brushes.White;
                    }
                };
                containerPanel.Children.Add(chbGetAttachmentFromUpwardWorkItem);

                // As in the other verification branches, only the true and false units go into
                // SpreadUnitList and get numbered.
                this.SpreadUnitList.Add(unitTrue);
                this.containerPanel.Children.Add(unitTrue);
                unitTrue.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitTrue.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitFalse);
                this.containerPanel.Children.Add(unitFalse);
                unitFalse.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitFalse.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
                return;
            }
            else if (Component.ComponentType == ComponentType.VerifyFaceFeature)
            {
                // Mirrors the same-person branch field for field, using VerifyFaceFeatureEntity
                // and VerifyFaceFeatureUnit.
                VerifyFaceFeatureEntity entityTrue = new VerifyFaceFeatureEntity { ValidateResult = true };
                SpreadUnitBase unitTrue = new VerifyFaceFeatureUnit(this, entityTrue);

                VerifyFaceFeatureEntity entityFalse = new VerifyFaceFeatureEntity { ValidateResult = false };
                SpreadUnitBase unitFalse = new VerifyFaceFeatureUnit(this, entityFalse);

                // A passed entity's two photo paths and auto-attachment flag are copied into both
                // new entities.
                if (entityData != null)
                {
                    entityTrue.FirstPersonPhoto = (entityData as VerifyFaceFeatureEntity).FirstPersonPhoto;
                    entityTrue.SecondPersonPhoto = (entityData as VerifyFaceFeatureEntity).SecondPersonPhoto;
                    entityTrue.IsAutoAttachment = (entityData as VerifyFaceFeatureEntity).IsAutoAttachment;

                    entityFalse.FirstPersonPhoto = (entityData as VerifyFaceFeatureEntity).FirstPersonPhoto;
                    entityFalse.SecondPersonPhoto = (entityData as VerifyFaceFeatureEntity).SecondPersonPhoto;
                    entityFalse.IsAutoAttachment = (entityData as VerifyFaceFeatureEntity).IsAutoAttachment;
                }

                ContentControl phoneOne = new ContentControl();
                phoneOne.Width = 180;
                phoneOne.Height = 24;
                phoneOne.Margin = new Thickness(-10, 5, 0, 0);
                Binding bingdingPath1 = new Binding();
                bingdingPath1.Path = new PropertyPath("FirstPersonPhoto");
                bingdingPath1.Source = entityTrue;
                phoneOne.SetBinding(ContentControl.ContentProperty, bingdingPath1);
                phoneOne.Tag = Application.Current.FindResource("Builder_SpreadControlUnits_Browse");
                phoneOne.Style = Application.Current.FindResource("CustomOpenFileDialog") as Style;
                containerPanel.Children.Add(phoneOne);
                RoutedEventHandler attachPhoneOne = null;
                phoneOne.Loaded += attachPhoneOne = delegate
                {
                    phoneOne.Loaded -= attachPhoneOne;
                    object obj = phoneOne.Template.FindName("btnAttach", phoneOne);
                    (obj as Button).Click += (send, e2) =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        bool? result = dialog.ShowDialog();
                        if (result == true && result.HasValue)
                        {
                            entityTrue.FirstPersonPhoto = dialog.FileName;
                            entityFalse.FirstPersonPhoto = dialog.FileName;
                        }
                    };
                };
                ContentControl phoneTwo = new ContentControl();
                phoneTwo.Width = 180;
                phoneTwo.Height = 24;
                phoneTwo.Margin = new Thickness(-10, 5, 0, 0);
                Binding bingdingPath2 = new Binding();
                bingdingPath2.Path = new PropertyPath("SecondPersonPhoto");
                bingdingPath2.Source = entityTrue;
                phoneTwo.SetBinding(ContentControl.ContentProperty, bingdingPath2);
                phoneTwo.Tag = Application.Current.FindResource("Builder_SpreadControlUnits_Browse");
                phoneTwo.Style = Application.Current.FindResource("CustomOpenFileDialog") as Style;
                containerPanel.Children.Add(phoneTwo);
                RoutedEventHandler attachPhoneTwo = null;
                phoneTwo.Loaded += attachPhoneTwo = delegate
                {
                    phoneTwo.Loaded -= attachPhoneTwo;
                    object obj = phoneTwo.Template.FindName("btnAttach", phoneTwo);
                    (obj as Button).Click += (send, e2) =>
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        bool? result = dialog.ShowDialog();
                        if (result == true && result.HasValue)
                        {
                            entityTrue.SecondPersonPhoto = dialog.FileName;
                            entityFalse.SecondPersonPhoto = dialog.FileName;
                        }
                    };
                };
                CheckBox chbGetAttachmentFromUpwardWorkItem = new CheckBox();
                Binding bingdingPath3 = new Binding();
                bingdingPath3.Path = new PropertyPath("IsAutoAttachment");
                bingdingPath3.Source = entityTrue;
                chbGetAttachmentFromUpwardWorkItem.SetBinding(ToggleButton.IsCheckedProperty, bingdingPath3);
                chbGetAttachmentFromUpwardWorkItem.Foreground = Brushes.White;
                chbGetAttachmentFromUpwardWorkItem.Content = Application.Current.FindResource("Builder_SpreadControlUnits_FromForwardAttachment");
                chbGetAttachmentFromUpwardWorkItem.Margin = new Thickness(10, 10, 0, 0);
                // Checking greys and disables the second picker, as in the same-person branch.
                chbGetAttachmentFromUpwardWorkItem.Click += delegate(object send, RoutedEventArgs e)
                {
                    entityFalse.IsAutoAttachment = chbGetAttachmentFromUpwardWorkItem.IsChecked.Value;
                    if (chbGetAttachmentFromUpwardWorkItem.IsChecked.Value)
                    {
                        (phoneTwo.Template.FindName("borderText", phoneTwo) as Border).Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                        (phoneTwo.Template.FindName("btnAttach", phoneTwo) as Button).IsEnabled = false;
                        (phoneTwo.Template.FindName("borderButton", phoneTwo) as Border).Background = new SolidColorBrush(Color.FromRgb(190, 190, 190));
                    }
                    else
                    {
                        (phoneTwo.Template.FindName("borderText", phoneTwo) as Border).Background = Brushes.White;
                        (phoneTwo.Template.FindName("btnAttach", phoneTwo) as Button).IsEnabled = true;
                        (phoneTwo.Template.FindName("borderButton", phoneTwo) as Border).Background = Brushes.White;
                    }
                };
                containerPanel.Children.Add(chbGetAttachmentFromUpwardWorkItem);

                this.SpreadUnitList.Add(unitTrue);
                this.containerPanel.Children.Add(unitTrue);
                unitTrue.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitTrue.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;

                this.SpreadUnitList.Add(unitFalse);
                this.containerPanel.Children.Add(unitFalse);
                unitFalse.ConnectorStub.ParentWorkItem = ParentWorkItem;
                unitFalse.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
                return;
            }

            // Reached only by types that did not return in the if chain above; each case here
            // builds at most one unit.
            switch (Component.ComponentType)
            {
                // Types built by the if chain return here. This is also what stops repeat calls
                // for the lock notification and knock types once their units exist.
                case ComponentType.LockDesktopNotification:
                case ComponentType.MircphoneKnock:
                case ComponentType.DisplayScreen:
                case ComponentType.Veriface:
                    return;
                // Cases below supply a default entity when entityData is null. That is how
                // btnAdd_Click, which passes null, gets a unit; a passed entity is used as given.
                case ComponentType.Outbox:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = @"C:\" };
                    spreadUnitBase = new AutoPhotoUnit(this, entityData);
                    break;
                // Sleep and StandBy both take SleepEntity as their data type.
                case ComponentType.Sleep:
                    if (entityData == null)
                        entityData = new SleepEntity();
                    spreadUnitBase = new SleepUnit(this, entityData as SleepEntity);
                    break;
                case ComponentType.StandBy:
                    if (entityData == null)
                        entityData = new SleepEntity();
                    spreadUnitBase = new StandByUnit(this, entityData as SleepEntity);
                    break;
                case ComponentType.SendMail:
                    if (entityData == null)
                        entityData = new SendMailEntity();
                    spreadUnitBase = new SendMailUnit(this, entityData as SendMailEntity);
                    break;
                case ComponentType.SetLEDBrightness:
                    if (entityData == null)
                        entityData = new SetLEDBrightnessEntity();
                    spreadUnitBase = new SetLEDBrightnessUnit(this, entityData as SetLEDBrightnessEntity);
                    break;
                case ComponentType.PlaySound:
                    if(entityData == null)
                        entityData = new SpreadUnitEntitiesBase{EntityData = string.Empty};
                    spreadUnitBase = new PlaySoundUnit(this, entityData);
                    break;
                case ComponentType.EmailMessage:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = 1 };
                    spreadUnitBase = new LoginErrorUnit(this, entityData);
                    break;
                // Battery is the only type in this switch wired to RemoveSpreadUnit. Its unit's
                // SubtractClickEventHandler event delivers the index to remove in the event data.
                case ComponentType.Battery:
                    if (entityData == null)
                        entityData = new BatteryEntity();
                    spreadUnitBase = new BatteryUnit(this, entityData as BatteryEntity);
                    spreadUnitBase.SubtractClickEventHandler += RemoveSpreadUnit;
                    break;
                case ComponentType.AdjustBrightness:
                    // Many types default to EntityData true; the rest default to 0, an empty
                    // string or a type-specific entity.
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new AdjustBrightnessUnit(this, entityData);
                    break;
                case ComponentType.AdjustSpeakerVolume:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new AdjustSoundUnit(this, entityData);
                    break;
                case ComponentType.ChangeMovieModular:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new ChangeMovieModuleUnit(this, entityData);
                    break;
                case ComponentType.OptimizeForNormalVideo:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new OptimizeNormalVideoUnit(this, entityData);
                    break;
                case ComponentType.OptimizeForMusicVideo:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new OptimaizeMuiscVideoUnit(this, entityData);
                    break;
                case ComponentType.OptimizeForMovieVideo:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new OptimizeMovieVideoUnit(this, entityData);
                    break;
                case ComponentType.OptimizeMovieEffect:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new OptimizeMovieEffectUnit(this, entityData);
                    break;
                case ComponentType.OptimizeNormalMode:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new OptimizeNormalUnit(this, entityData);
                    break;
                case ComponentType.OptimizeMovieMode:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new OptimizeMovieUnit(this, entityData);
                    break;
                // SwitchWallpaper defaults to Sort 1 with SortMode true.
                case ComponentType.SwitchWallpaper:
                    if (entityData == null)
                        entityData = new SwitchWallpaperEnity { Sort = 1, SortMode = true };
                    spreadUnitBase = new SwitchWallpaperUnit(this, entityData as SwitchWallpaperEnity);
                    break;
                case ComponentType.SetOverclock:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new SetOverClockUnit(this, entityData);
                    break;
                case ComponentType.HighSpeedOfFan:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new HighSpeedOfFanUnit(this, entityData);
                    break;
                case ComponentType.SetContrast:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = 0 };
                    spreadUnitBase = new SetContrastUnit(this, entityData);
                    break;
                case ComponentType.LightSensor:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = 0 };
                    spreadUnitBase = new LightSensorUnit(this, entityData);
                    break;
                case ComponentType.HotKeysCall:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = 0 };
                    spreadUnitBase = new HotKeyCheckUnit(this, entityData);
                    break;
                case ComponentType.ExtractFaceFeatureCode:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = 0 };
                    spreadUnitBase = new ExtractFaceFeatureCodeUnit(this, entityData);
                    break;
                case ComponentType.Set3GCard:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new Set3GCardUnit(this, entityData);
                    break;
                case ComponentType.SetODD:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new SetODDUnit(this, entityData);
                    break;
                case ComponentType.SetATM:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    spreadUnitBase = new SetATMUnit(this, entityData);
                    break;
                case ComponentType.UsageMode:
                    return;
                case ComponentType.SetTrigerTime:
                    // Default trigger is Sort 3, dated today, with the time of day read when the
                    // entity is created.
                    if (entityData == null)
                        entityData = new SetTriggerTimeEntity { Sort = 3, Date = DateTime.Today, Time = DateTime.Now.TimeOfDay };
                    spreadUnitBase = new SetTriggerTimeUnit(this, entityData as SetTriggerTimeEntity);
                    break;
                case ComponentType.ConditionReminder:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = true };
                    return;
                case ComponentType.SetOpenBrowser:
                    if (entityData == null)
                        entityData = new SpreadUnitEntitiesBase { EntityData = string.Empty };
                    spreadUnitBase = new SetOpenBrowserUnit(this, entityData);
                    break;
                case ComponentType.ShowMessage:
                    if (entityData == null)
                        entityData = new ShowMessageEntity();
                    spreadUnitBase = new SetShowMessageUnit(this, entityData as ShowMessageEntity );
                    break;
                case ComponentType.StartCollectData:
                    if (entityData == null)
                        entityData = new StartCollectDataEntity();
                    spreadUnitBase = new StartCollectDataUnit(this, entityData as StartCollectDataEntity);
                    break;
                #region 锁定电脑
                case ComponentType.LockscreenByPassword:
                    // LockscreenByPassword defaults ShowPassWord to true.
                    if (entityData == null)
                        entityData = new LockscreenByPasswordEntity { ShowPassWord = true };
                    spreadUnitBase = new LockscreenByPasswordUnit(this, entityData as LockscreenByPasswordEntity);
                    break; 
                #endregion
                // Unknown types show a modal warning that names the type and add nothing.
                default:
                    PromptMessageWindow promptWindow = new PromptMessageWindow(
                        "No construct definition for type of: " + Component.ComponentType,
                        PromptMessageMode.Warning);
                    promptWindow.ShowDialog();
                    return;
            }

            // Shared add step: the unit joins both the list and the panel, its stub is tied to the
            // parent work item, and SerialIndex becomes its list position, e.g. 2 for the third
            // unit.
            this.SpreadUnitList.Add(spreadUnitBase);
            this.containerPanel.Children.Add(spreadUnitBase);
            spreadUnitBase.ConnectorStub.ParentWorkItem = ParentWorkItem;
            spreadUnitBase.ConnectorStub.SerialIndex = this.SpreadUnitList.Count - 1;
        }

        /// <summary>
        /// Reshapes the clip and the border outline from this control's actual size and the parent
        /// work item's actual size, passing 20 as the last argument. A null result leaves the
        /// previous geometry in place.
        /// </summary>
        private void SpreadContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var polyDataGeometry = GeometryCalculator.CalculateInflexedBounds(this.ActualWidth, this.ActualHeight, this.ParentWorkItem.ActualWidth, this.ParentWorkItem.ActualHeight, 20);
            if (polyDataGeometry != null)
            {
                // The clip is cleared before adding, so geometry from earlier resizes does not
                // accumulate. The border gets the same geometry object.
                this.polySegmentClip.Clear();
                this.polySegmentClip.AddGeometry(polyDataGeometry);
                this.polySegmentBorder.Geometry = polyDataGeometry;
            }
        }

        /// <summary>
        /// Removes the unit at index e.Data. A container holding only one unit ignores the request,
        /// so this method never removes the last unit.
        /// </summary>
        public void RemoveSpreadUnit(object sender, CustomEventArgs<int> e)
        {
            int removeUnitIndex = e.Data;
            if (SpreadUnitList.Count > 1)
            {
                var removeUnit = SpreadUnitList[removeUnitIndex];

                // Each connection on the stub is told the stub is going away. The loop walks an
                // array copy, so changes AnnounceToBeRemoved makes to Connections cannot break the
                // enumeration.
                foreach (var connection in removeUnit.ConnectorStub.Connections.ToArray())
                {
                    connection.AnnounceToBeRemoved(removeUnit.ConnectorStub);
                }

                // The unit leaves the panel and the list; later units shift down one place in the
                // list.
                containerPanel.Children.Remove(removeUnit);
                SpreadUnitList.Remove(removeUnit);
                // Renumbers from the removed index on, so SerialIndex matches list position again.
                // For example, removing index 1 from units 0 to 3 gives the old 2 and 3 the
                // indexes 1 and 2; earlier units keep their numbers.
                for (int i = removeUnitIndex; i < SpreadUnitList.Count; i++)
                {
                    SpreadUnitList[i].ConnectorStub.SerialIndex = i;
                }
            }
        }

        /// <summary>
        /// The button is visible only for multiple components. Passing null makes AddSpreadUnit
        /// fall back to the type's default entity.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddSpreadUnit(null);
        }
    }
}
