/*
 * Serializable title layout for a component: a margin list, output title text and a font size,
 * which ComponentEntity exposes directly.
 */
using System;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    [Serializable]
    public class ComponentTitle
    {
        /// <summary>
        /// Has no default, so the margin list stays null until it is assigned.
        /// </summary>
        private List<double> positionMargin;

        public List<double> PositionMargin
        {
            get
            {
                return positionMargin;
            }
            set
            {
                positionMargin = value;
            }
        }   

        public string OutputTitle { get; set; }

        public double TitleFontSize { get; set; }
    }
}
