/*
 * Makes the business-manager dashboard writable by hiding each read-only base property with a new
 * one that adds a setter over the same protected field, so a value set here is what the base
 * getter later returns. Code that holds the object as DashboardGeneralDto still sees only the
 * getters.
 */
using System;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
  [Serializable]
  public class DashboardBusinessManagerDtoReadWrite : DashboardBusinessManagerDto
  {
    public DashboardBusinessManagerDtoReadWrite()
      : base()
    {
    }

    public new DataTable DaysRevenueOutstanding
    {
      get { return _daysRevenueOutstanding; }
      set { _daysRevenueOutstanding = value; }
    }

    public new byte[] Graphic
    {
      get { return _graphic; }
      // The == test compares array references, not contents, so an equal but different array still
      // replaces the field; the early return only skips reassigning the same instance.
      set { if (_graphic == value) return; _graphic = value; }
    }

    public new DataTable KeyIndicatorMonth
    {
      get { return _keyIndicatorMonth; }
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
      // Write-only here; the backing field is not declared in DashboardGeneralDto, so it comes
      // from GeneralDto.
      set { _timeDataLastCrunched = value; }
    }
  }
}
