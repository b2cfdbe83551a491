/*
 * Wraps a PatientHistoryView as event data; the constructor stores it, and the public setter lets
 * anyone holding the args replace it.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls
{
internal class PatientHistoryViewEventArgs : EventArgs
{
	private PatientHistoryView _currentHistoryView;

	public PatientHistoryView CurrentHistoryView
	{
		get { return this._currentHistoryView; }
		set { this._currentHistoryView = value; }
	}

	public PatientHistoryViewEventArgs(
		PatientHistoryView currentHistoryView
	)
	{
		// A null view is stored as given.
		this._currentHistoryView = currentHistoryView;
	}
}
}
