/*
 * Holds the data shared by both dashboard flavors: a graphic as raw bytes plus DataTables for key
 * indicators per month, quarter and year, the to-do list, providers without a number, and days of
 * revenue outstanding. DashboardGeneralDto is abstract and exposes these only through getters over
 * protected fields, which the read-write subclasses fill. GetKeyIndicatorList picks one of the
 * three indicator tables by period. KeyIndicatorItem is an immutable indicator, amount and percent
 * triple, and KeyIndicatorCollection is an untyped list wrapper for such items.
 */
using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
  [Serializable]
  public class KeyIndicatorItem : MarshalByRefObject
  {
    private string					_indicator;
    private decimal					_amount;
    private decimal					_percentOfLast;

    /// <summary>
    /// Fields are set once here and exposed only through getters, so an item cannot change after
    /// construction.
    /// </summary>
    public KeyIndicatorItem(string indicator, decimal amount, decimal percentOfLast)
    {
      _indicator				= indicator;
      _amount						= amount;
      _percentOfLast		= percentOfLast;
    }

    public string Indicator
    {
      get { return _indicator; }
    }

    public decimal Amount
    {
      get { return _amount; }
    }

    public decimal PercentOfLast
    {
      get { return _percentOfLast; }
    }

    public override string ToString()
    {
      return Indicator;
    }
  }

  [Serializable]
  public class KeyIndicatorCollection : MarshalByRefObject, IEnumerable
  {
    private ArrayList _list;

    public KeyIndicatorCollection()
    {
      _list = new ArrayList();
    }

    public int Count
    {
      get { return _list.Count; }
    }

    public void Clear()
    {
      _list.Clear();
    }

    public IEnumerator GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    /// <summary>
    /// Relies on ArrayList.RemoveAt, so a pos below zero or not below Count throws
    /// ArgumentOutOfRangeException, and every later item shifts down one index.
    /// </summary>
    public void Delete(int pos)
    {
      _list.RemoveAt(pos);
    }

    /// <summary>
    /// Returns the zero-based index the item landed at, for example 0 for the first Add after
    /// Clear.
    /// </summary>
    public int Add(KeyIndicatorItem item)
    {
      return _list.Add(item);
    }
  }

  [Serializable]
  public abstract class DashboardGeneralDto : GeneralDto
  {
    protected byte[]	_graphic;
    protected DataTable _keyIndicatorMonth;
    protected DataTable _keyIndicatorQuarter;
    protected DataTable _keyIndicatorYear;
    protected DataTable _toDoList;
    protected DataTable _providersWithoutNumber;
    protected DataTable _daysRevenueOutstanding;

    public DataTable DaysRevenueOutstanding
    {
      get { return _daysRevenueOutstanding; }
    }

    protected DashboardGeneralDto()
      :base()
    {
    }

    public byte[] Graphic
    {
      get { return _graphic; }
    }

    public DataTable KeyIndicatorMonth
    {
      get { return _keyIndicatorMonth; }
    }

    public DataTable KeyIndicatorQuarter
    {
      get { return _keyIndicatorQuarter; }
    }

    public DataTable KeyIndicatorYear
    {
      get { return _keyIndicatorYear; }
    }

    public DataTable ToDoList
    {
      get { return _toDoList; }
    }

    public DataTable ProvidersWithoutNumber
    {
      get { return _providersWithoutNumber; }
    }

    /// <summary>
    /// Maps Month, Quarter and Year to their tables, e.g. Quarter returns KeyIndicatorQuarter,
    /// which is null if never set; any other PeriodType value throws ArgumentOutOfRangeException.
    /// </summary>
    public DataTable GetKeyIndicatorList(PeriodType periodType)
    {
      switch (periodType)
      {
        case PeriodType.Month:
          return KeyIndicatorMonth;
        case PeriodType.Quarter:
          return KeyIndicatorQuarter;
        case PeriodType.Year:
          return KeyIndicatorYear;
        default:
          throw new ArgumentOutOfRangeException("periodType", periodType.ToString(), "Case not handled.");
      }
    }
  }
}
