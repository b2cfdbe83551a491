using System;
using System.Drawing;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class TimeblockLegendItem : IComparable<TimeblockLegendItem>
    {
        #region Public Properties

        private string _name;
        /// <summary>
        /// The display text of the legend item
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        private string _tooltipDescription;
        /// <summary>
        /// The description used for the tooltip
        /// </summary>
        public string TooltipDescription
        {
            get { return _tooltipDescription; }
        }

        private Color _color;
        /// <summary>
        /// The color of this legend item
        /// </summary>
        public Color Color
        {
            get { return _color; }
        }

        #endregion
        #region Constructor

        public TimeblockLegendItem(string name, string tooltipDescription, Color color)
        {
            _name = name;
            // tooltipDescription must not be null, because Trim throws on it. Name is stored as
            // given, untrimmed.
            _tooltipDescription = tooltipDescription.Trim();
            _color = color;
        }
        #endregion

        #region IComparable implementation

        /// <summary>
        /// Orders by name using a culture-sensitive string comparison, then by signed ARGB value.
        /// Opaque colours have alpha 255, so their ToArgb values are negative; among them the order
        /// follows the RGB value. other must not be null.
        /// </summary>
        public int CompareTo(TimeblockLegendItem other)
        {
            // Alphebetical by name
            if (this.Name.CompareTo(other.Name) < 0)
                return -1;
            if (this.Name.CompareTo(other.Name) > 0)
                return 1;

            // Then by color (arbitrary order)
            if (this.Color.ToArgb() < other.Color.ToArgb())
                return -1;
            if (this.Color.ToArgb() > other.Color.ToArgb())
                return 1;
            return 0;
        }

        #endregion
        #region IEquatable implementation

        // C# equals
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            TimeblockLegendItem p = obj as TimeblockLegendItem;
            if (p == null)
                return false;

            return (this.Name == p.Name) && (this.Color == p.Color);
        }

        // VB.NET equals
        public bool Equals(TimeblockLegendItem t)
        {
            // The cast to object keeps this null test from calling the overloaded == operator.
            if ((object)t == null)
                return false;

            return (this.Name == t.Name) && (this.Color == t.Color);
        }

        public override int GetHashCode()
        {
            // Built from the same two fields that Equals compares, so equal items hash alike. A
            // null Name throws here.
            return this.Name.GetHashCode() ^ this.Color.GetHashCode();
        }

        /// <summary>
        /// Same rule as Equals. The object casts below keep the null checks from recursing into
        /// this operator.
        /// </summary>
        public static bool operator ==(TimeblockLegendItem a, TimeblockLegendItem b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;

            // Return true if the fields match:
            return a.Name == b.Name && a.Color == b.Color;
        }

        public static bool operator !=(TimeblockLegendItem a, TimeblockLegendItem b)
        {
            return !(a == b);
        }
        #endregion
    }
}
