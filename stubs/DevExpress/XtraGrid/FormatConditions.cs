// Stand-in for DevExpress.XtraGrid style conditions and summary items: a colour a column's cells
// take when their value meets a condition, and the totals a view is set to show.
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Fewer operators exist here than in DevExpress, which also has Between, NotBetween and
    /// Expression; None never matches in ConditionEvaluator.
    /// </summary>
    public enum FormatConditionEnum
    {
        None,
        Equal,
        NotEqual,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual
    }

    /// <summary>
    /// Only one operand and a single cell are covered here; the DevExpress condition also has
    /// Value2 for ranges and ApplyToRow to colour the whole row.
    /// </summary>
    public class StyleFormatCondition
    {
        private readonly AppearanceObject _appearance = new AppearanceObject();

        public AppearanceObject Appearance
        {
            get { return _appearance; }
        }

        public GridColumn Column { get; set; }

        public FormatConditionEnum Condition { get; set; }

        public object Value1 { get; set; }
    }

    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
        public void AddRange(StyleFormatCondition[] conditions)
        {
            foreach (StyleFormatCondition condition in conditions)
                Add(condition);
        }
    }

    public class GridSummaryItem
    {
        public GridSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            DisplayFormat = displayFormat;
        }

        public SummaryItemType SummaryType { get; set; }

        public string FieldName { get; set; }

        public string DisplayFormat { get; set; }
    }

    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
            : base(summaryType, fieldName, displayFormat)
        {
            ShowInGroupColumnFooter = showInGroupColumnFooter;
        }

        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridSummaryItemCollection : Collection<GridSummaryItem>
    {
        public void AddRange(GridSummaryItem[] items)
        {
            foreach (GridSummaryItem item in items)
                Add(item);
        }
    }
}

namespace DevExpress.Data.Filtering
{
    using System;
    using DevExpress.XtraGrid;

    /// <summary>
    /// Whether a cell value meets a style condition; values compare as numbers when both are numbers.
    /// </summary>
    internal static class ConditionEvaluator
    {
        public static bool Fits(FormatConditionEnum condition, object value, object operand)
        {
            if (value == null || value == DBNull.Value || operand == null)
                return false;
            int order;
            decimal left, right;
            if (decimal.TryParse(value.ToString(), out left) && decimal.TryParse(operand.ToString(), out right))
                order = left.CompareTo(right);
            else
                order = string.CompareOrdinal(value.ToString(), operand.ToString());
            switch (condition)
            {
                case FormatConditionEnum.Equal: return order == 0;
                case FormatConditionEnum.NotEqual: return order != 0;
                case FormatConditionEnum.Less: return order < 0;
                case FormatConditionEnum.LessOrEqual: return order <= 0;
                case FormatConditionEnum.Greater: return order > 0;
                case FormatConditionEnum.GreaterOrEqual: return order >= 0;
                default: return false;
            }
        }
    }
}
