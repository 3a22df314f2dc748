/*
 * Bindable wrapper around a component's parts: ComponentItem, ComponentExtention, ComponentTitle
 * and ComponentFunction. Most display properties are computed from those parts on each read, so
 * ComponentItem and ComponentTitle must be set before the properties that use them are read.
 * IsExtentionPopup, IsMultiple, Title and IsDragToCanvas raise PropertyChanged on every set, even
 * when the value is unchanged. Clone builds new part objects and new lists, so edits to a clone do
 * not reach the source.
 */
using Evritra.Briratec.Entity.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Evritra.Briratec.DIY
{
    [Serializable]
    public class ComponentEntity : INotifyPropertyChanged, ICloneable
    {
        private bool isDragToCanvas;
        /// <summary>
        /// The extension popup starts in the popped state, which selects the first image in
        /// ExtentionButtonBackGround.
        /// </summary>
        private bool isExtentionPopup = true;

        public ComponentEntity()
        {
            // New instances start with an empty group list rather than null.
            componentGroup = new List<string>();
        }

        private ComponentItem componentItem;
        private List<string> componentGroup;

        public ElementType ElementType
        {
            get
            {
                // Throws NullReferenceException when ComponentItem is unset.
                return ComponentItem.ElementType;
            }
        }

        public ComponentType ComponentType
        {
            get
            {
                // Parses ComponentName on every read. A name with no exactly matching
                // ComponentType member throws ArgumentException, and a null name throws
                // ArgumentNullException.
                return (ComponentType)Enum.Parse(typeof(ComponentType), this.componentItem.ComponentName);
            }
        }

        public bool HasExtentionPopup
        {
            get
            {
                // Any non-null extension counts as having an extension popup.
                if (ComponentExtention == null)
                {
                    return false;
                }
                return true;
            }
        }

        public List<double> PositionMargin
        {
            get
            {
                // The title-related properties below all read ComponentTitle directly; Size is the
                // title font size.
                return this.ComponentTitle.PositionMargin;
            }
        }

        public double Size
        {
            get
            {
                return this.ComponentTitle.TitleFontSize;
            }
        }

        public string OutputTitle
        {
            get
            {
                return this.ComponentTitle.OutputTitle;
            }
        }

        public bool InputConnectorVisible
        {
            get
            {
                // Object-type components hide the input connector, and every other type shows it.
                if (ElementType == Entity.Enums.ElementType.Object)
                {
                    return false;
                }
                return true;
            }
        }

        public bool OutputConnectorVisible
        {
            get
            {
                // Null OutputConnectorVisibility counts as visible. For example, with no
                // extension, null or true gives true and false gives false; with an extension the
                // result is always false.
                if (!HasExtentionPopup && (componentItem.OutputConnectorVisibility != null ? (bool)componentItem.OutputConnectorVisibility : true))
                {
                    return true;
                }
                return false;
            }
        }

        public bool OutputExtentionConnectorVisible
        {
            get
            {
                // True exactly when OutputConnectorVisible is forced off by an extension, so the
                // extension connector takes the place of the plain output connector.
                if (HasExtentionPopup)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsExtentionPopup
        {
            get
            {
                return this.isExtentionPopup;
            }
            set
            {
                this.isExtentionPopup = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsExtentionPopup"));
                    // ExtentionButtonBackGround is derived from this flag, so its change is
                    // announced too.
                    PropertyChanged(this, new PropertyChangedEventArgs("ExtentionButtonBackGround"));
                }
            }
        }

        public string ExtentionButtonBackGround
        {
            get
            {
                // Picks one of two pack URIs by the popup flag.
                if (isExtentionPopup)
                {
                    return @"pack://application:,,,/Evritra.Briratec.DIY;component/Resources/Images/action/arrow_right.png";
                }

                return @"pack://application:,,,/Evritra.Briratec.DIY;component/Resources/Images/action/arrow_left.png";
            }
        }

        public ImageSource WorkItemBackGround
        {
            get
            {
                // Builds a new BitmapImage on each read; a null ComponentBackground makes the Uri
                // constructor throw.
                return new BitmapImage(new Uri(this.ComponentItem.ComponentBackground, UriKind.RelativeOrAbsolute));
            }
        }

        public System.Windows.Media.Color BackgroundColor
        {
            get
            {
                // Object-type components get orange, and all others white.
                if (ComponentItem.ElementType == Entity.Enums.ElementType.Object)
                    return System.Windows.Media.Colors.Orange;
                return System.Windows.Media.Colors.White;
            }
        }

        public bool IsMultiple
        {
            get
            {
                // Reads false when there is no extension, but the setter writes into
                // ComponentExtention and throws if it is null.
                return (this.ComponentExtention != null && this.ComponentExtention.IsMultiple);
            }
            set
            {
                this.ComponentExtention.IsMultiple = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsMultiple"));
                }
            }
        }

        public string Title
        {
            get
            {
                // Reads null when there is no extension; as with IsMultiple, the setter needs an
                // extension to exist.
                return this.ComponentExtention != null ? this.ComponentExtention.Title : null;
            }
            set
            {
                this.ComponentExtention.Title = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Title"));
                }
            }
        }

        public bool IsDragToCanvas
        {
            get
            {
                return this.isDragToCanvas;
            }
            set
            {
                this.isDragToCanvas = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsDragToCanvas"));
                }
            }
        }

        public bool IsRICExist { get; set; }

        public bool IsEMExist { get; set; }

        public bool IsMutiMediaExist { get; set; }

        public ComponentItem ComponentItem
        {
            get
            {
                return componentItem;
            }
            set
            {
                componentItem = value;
            }
        }

        public ComponentExtention ComponentExtention { get; set; }

        public ComponentTitle ComponentTitle { get; set; }

        public ComponentFunction Function { get; set; }

        public List<string> ComponentGroup
        {
            get
            {
                return componentGroup;
            }
            set
            {
                // Unlike the constructor's default, this setter accepts null.
                componentGroup = value;
            }
        }

        /**********INotifyPropertyChanged**********/
        public event PropertyChangedEventHandler PropertyChanged;
        /**********INotifyPropertyChanged**********/

        public object Clone()
        {
            // The copy does not carry PropertyChanged subscribers. Every property that
            // ComponentItem declares is copied, so a property added there must also be added here.
            ComponentEntity result = new ComponentEntity();
            result.isDragToCanvas = this.isDragToCanvas;
            result.isExtentionPopup = this.isExtentionPopup;
            result.IsRICExist = this.IsRICExist;
            result.IsEMExist = this.IsEMExist;
            result.IsMutiMediaExist = this.IsMutiMediaExist;
            // A null group list stays null; otherwise the clone gets its own list of the same
            // strings.
            result.componentGroup = this.componentGroup == null ? null : new List<string>(this.componentGroup);

            // Parts that are null in the source stay null in the clone.
            if (this.componentItem != null)
            {
                result.componentItem = new ComponentItem()
                {
                    ComponentName = componentItem.ComponentName,
                    ElementType = componentItem.ElementType,
                    ComponentBackground = componentItem.ComponentBackground,
                    LibraryName = componentItem.LibraryName,
                    Reference = componentItem.Reference,
                    IsUsing = componentItem.IsUsing,
                    IsEnable = componentItem.IsEnable,
                    ToolTip = componentItem.ToolTip,
                    ToolTipSoftSupport = componentItem.ToolTipSoftSupport,
                    ToolTipLoginValidation = componentItem.ToolTipLoginValidation,
                    DependecySoftware = componentItem.DependecySoftware,
                    IsLoginRelated = componentItem.IsLoginRelated,
                    ComponentKeyword = componentItem.ComponentKeyword,
                    InputConnectorVisibility = componentItem.InputConnectorVisibility,
                    OutputConnectorVisibility = componentItem.OutputConnectorVisibility
                };
            }

            if (this.ComponentExtention != null)
            {
                result.ComponentExtention = new ComponentExtention()
                {
                    Title = ComponentExtention.Title,
                    IsMultiple = ComponentExtention.IsMultiple,
                    DataType = ComponentExtention.DataType
                };
            }

            if (this.ComponentTitle != null)
            {
                result.ComponentTitle = new ComponentTitle()
                {
                    PositionMargin = ComponentTitle.PositionMargin == null ? null : new List<double>(ComponentTitle.PositionMargin),
                    OutputTitle = ComponentTitle.OutputTitle,
                    TitleFontSize = ComponentTitle.TitleFontSize
                };
            }

            if (this.Function != null)
            {
                result.Function = new ComponentFunction()
                {
                    FunctionName = Function.FunctionName,
                    ReturnType = Function.ReturnType,
                    Paras = Function.Paras.Select(para => para == null ? null : new FunctionPara() { ParaName = para.ParaName, ParaType = para.ParaType }).ToList()
                };
            }

            return result;
        }
    }
}
