/*
 * Adds setters for the medical-office dashboard in the same way as the business-manager read-write
 * class: each new property hides the base getter and writes the same protected field, so the two
 * classes share one storage layout and differ only in their constant sets.
 */
using System;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
  [Serializable]
  public class DashboardMedicalOfficeDtoReadWrite : DashboardMedicalOfficeDto
  {
    public DashboardMedicalOfficeDtoReadWrite()
      : base()
    {
    }

    public new DataTable DaysRevenueOutstanding
    {
      get { return _daysRevenueOutstanding; }
      // Unlike the other setters this one assigns without the same-reference check, which has the
      // same effect, since reassigning the same reference changes nothing.
      set { _daysRevenueOutstanding = value; }
    }

    public new byte[] Graphic
    {
      get { return _graphic; }
      set { if (_graphic == value) return; _graphic = value; }
    }

    public new DataTable KeyIndicatorMonth
    {
      get { return _keyIndicatorMonth; }
      // Reference comparison: the early return fires only when the very same DataTable instance is
      // assigned again, not for a table with equal contents.
      set { if (_keyIndicatorMonth == value) return; _keyIndicatorMonth = value; }
    }

    public new DataTable KeyIndicatorQuarter
    {
      get { return _keyIndicatorQuarter; }
      set { if (_keyIndicatorQuarter == value) return; _keyIndicatorQuarter = value; }
    }

    public new DataTable KeyIndicatorYear
    {
      get { return _keyIndicatorYear; }
      set { if (_keyIndicatorYear == value) return; _keyIndicatorYear = value; }
    }

    public new DataTable ToDoList
    {
      get { return _toDoList; }
      set { if (_toDoList == value) return; _toDoList = value; }
    }

    public new DataTable ProvidersWithoutNumber
    {
      get { return _providersWithoutNumber; }
      set { if (_providersWithoutNumber == value) return; _providersWithoutNumber = value; }
    }

    public new DateTime TimeDataLastCrunched
    {
      set { _timeDataLastCrunched = value; }
    }
  }
}
