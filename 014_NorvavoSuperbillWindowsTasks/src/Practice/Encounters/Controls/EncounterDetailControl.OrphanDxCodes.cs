/*
 * Shows or hides the encounter's orphan diagnosis-code section. When it is shown, the include
 * checkbox and twelve code editors are bound to the first row of _orphanDxCodesDV, and each
 * editor's tooltip is filled with the description of its code. BindOrphanDxCodes uses the ICD mode
 * editor to choose the ICD-10 or ICD-9 columns, rebinds the controls, reads the twelve code IDs
 * from row 0 and passes them in slot order to ResolveDescriptionsInBackground. That method calls
 * ResolveDiagnosisDescription for each slot on the calling thread and reads each response's
 * Success on a BackgroundWorker. When the worker completes, it hands each response to
 * HandleResolveDiagnosisResponse and then writes the tooltips, using FirstCellText for the
 * description text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        /// <summary>
        /// The method can run again whenever the row's data changes, because each call removes the
        /// previous bindings before adding new ones. If the feature flag or the encounter option is
        /// off, nothing is bound or looked up. Both visible branches read _orphanDxCodesDV[0], so
        /// the view must hold at least one row. The two branches differ only in whether the Icd10
        /// or the Icd9 columns are bound and resolved.
        /// </summary>
        private void BindOrphanDxCodes()
        {
            // The practice-wide feature flag and the per-encounter option must both be true; if
            // either one is false, the section stays hidden.
            var showOrphanDxCodes = (PracticeController.PmOrphanDXCodesFeatureEnabled &&
                                     _encounterOptions.ShowOrphanDxCodes);

            // The computed flag is passed on every call, including when it is false and both
            // branches below are skipped.
            _generalView.HideOrphanDXCodesFeature(showOrphanDxCodes);

            // Because && short-circuits, the ICD mode editor is read only when the section is
            // shown, and its EditValue must then be non-null for ToString. Any value other than
            // the exact, case-sensitive string "ICD-10" falls to the ICD-9 branch below.
            if (showOrphanDxCodes && _generalView.ICDModeEdit.EditValue.ToString() == "ICD-10")
            {
                // Convert.ToBoolean turns the IncludeAddlDiagCodes cell into the layout state. The
                // cell must hold a value it accepts, such as a bool or a number, because a DBNull
                // cell makes it throw.
                if (Convert.ToBoolean(_orphanDxCodesDV[0]["IncludeAddlDiagCodes"]))
                {
                    _generalView.ToggleOrphanCodeLayoutDisplay(true);
                }
                else
                {
                    _generalView.ToggleOrphanCodeLayoutDisplay(false);
                }

                //check if there are existing data binding and remove
                //binding needs to be recreated when data changes in the collection item 
                if (_generalView.chkboxIncludeOrphanDXCodes.DataBindings.Count > 0)
                {
                    // WinForms throws when a second binding targets a property that is already
                    // bound. The old Checked binding therefore has to be removed before the Add
                    // below. The indexer finds that binding by property name.
                    _generalView.chkboxIncludeOrphanDXCodes.DataBindings.Remove(_generalView.chkboxIncludeOrphanDXCodes.DataBindings["Checked"]);
                }

                // Only the first editor's binding count is checked, because this method binds and
                // unbinds the twelve editors as a group, so one count stands for all. Removing all
                // twelve here keeps the Add calls below from hitting an existing EditValue
                // binding.
                if (_generalView.orphanDiagCode1.DataBindings.Count > 0)
                {
                    _generalView.orphanDiagCode1.DataBindings.Remove(_generalView.orphanDiagCode1.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode2.DataBindings.Remove(_generalView.orphanDiagCode2.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode3.DataBindings.Remove(_generalView.orphanDiagCode3.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode4.DataBindings.Remove(_generalView.orphanDiagCode4.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode5.DataBindings.Remove(_generalView.orphanDiagCode5.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode6.DataBindings.Remove(_generalView.orphanDiagCode6.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode7.DataBindings.Remove(_generalView.orphanDiagCode7.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode8.DataBindings.Remove(_generalView.orphanDiagCode8.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode9.DataBindings.Remove(_generalView.orphanDiagCode9.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode10.DataBindings.Remove(_generalView.orphanDiagCode10.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode11.DataBindings.Remove(_generalView.orphanDiagCode11.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode12.DataBindings.Remove(_generalView.orphanDiagCode12.DataBindings["EditValue"]);
                }

                // All thirteen bindings use the same _orphanDxCodesDV data source. They therefore
                // share one position in the form's binding context, and edits in the checkbox or
                // editors are written back to that row's columns.
                _generalView.chkboxIncludeOrphanDXCodes.DataBindings.Add("Checked", _orphanDxCodesDV, "IncludeAddlDiagCodes");
                // Editor N is bound to column Icd10OrphanDiagCodeN. The same N pairs it with
                // diagIDN below, and with resolverDataN and its tooltip in
                // ResolveDescriptionsInBackground.
                _generalView.orphanDiagCode1.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode1");
                _generalView.orphanDiagCode2.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode2");
                _generalView.orphanDiagCode3.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode3");
                _generalView.orphanDiagCode4.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode4");
                _generalView.orphanDiagCode5.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode5");
                _generalView.orphanDiagCode6.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode6");
                _generalView.orphanDiagCode7.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode7");
                _generalView.orphanDiagCode8.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode8");
                _generalView.orphanDiagCode9.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode9");
                _generalView.orphanDiagCode10.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode10");
                _generalView.orphanDiagCode11.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode11");
                _generalView.orphanDiagCode12.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd10OrphanDiagCode12");

                // Each slot's ID comes straight from row 0. DBNull becomes null, and any other
                // value is unboxed to int?, which requires the cell to hold a boxed Int32. For
                // example, a cell of 412 gives 412 and a DBNull cell gives null; a long or decimal
                // cell would throw InvalidCastException.
                int? diagID1 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode1"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode1"];
                int? diagID2 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode2"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode2"];
                int? diagID3 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode3"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode3"];
                int? diagID4 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode4"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode4"];
                int? diagID5 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode5"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode5"];
                int? diagID6 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode6"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode6"];
                int? diagID7 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode7"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode7"];
                int? diagID8 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode8"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode8"];
                int? diagID9 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode9"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode9"];
                int? diagID10 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode10"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode10"];
                int? diagID11 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode11"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode11"];
                int? diagID12 = _orphanDxCodesDV[0]["Icd10OrphanDiagCode12"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd10OrphanDiagCode12"];

                // The twelve IDs are passed by position, so swapping two arguments would put a
                // description on the wrong editor's tooltip.
                ResolveDescriptionsInBackground(diagID1, diagID2, diagID3, diagID4, diagID5, diagID6, diagID7, diagID8, diagID9, diagID10, diagID11, diagID12);
            }
            else if (showOrphanDxCodes)
            {
                // This is the same layout decision as in the ICD-10 branch and does not depend on
                // the code set.
                if (Convert.ToBoolean(_orphanDxCodesDV[0]["IncludeAddlDiagCodes"]))
                {
                    _generalView.ToggleOrphanCodeLayoutDisplay(true);
                }
                else
                {
                    _generalView.ToggleOrphanCodeLayoutDisplay(false);
                }

                //check if there are existing data binding and remove
                //binding needs to be recreated when data changes in the collection item 
                if (_generalView.chkboxIncludeOrphanDXCodes.DataBindings.Count > 0)
                {
                    _generalView.chkboxIncludeOrphanDXCodes.DataBindings.Remove(_generalView.chkboxIncludeOrphanDXCodes.DataBindings["Checked"]);
                }

                // This is the same group removal as above. It is needed here too, because an
                // earlier call in ICD-10 mode may have left its bindings on these editors.
                if (_generalView.orphanDiagCode1.DataBindings.Count > 0)
                {
                    _generalView.orphanDiagCode1.DataBindings.Remove(_generalView.orphanDiagCode1.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode2.DataBindings.Remove(_generalView.orphanDiagCode2.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode3.DataBindings.Remove(_generalView.orphanDiagCode3.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode4.DataBindings.Remove(_generalView.orphanDiagCode4.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode5.DataBindings.Remove(_generalView.orphanDiagCode5.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode6.DataBindings.Remove(_generalView.orphanDiagCode6.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode7.DataBindings.Remove(_generalView.orphanDiagCode7.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode8.DataBindings.Remove(_generalView.orphanDiagCode8.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode9.DataBindings.Remove(_generalView.orphanDiagCode9.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode10.DataBindings.Remove(_generalView.orphanDiagCode10.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode11.DataBindings.Remove(_generalView.orphanDiagCode11.DataBindings["EditValue"]);
                    _generalView.orphanDiagCode12.DataBindings.Remove(_generalView.orphanDiagCode12.DataBindings["EditValue"]);
                }

                _generalView.chkboxIncludeOrphanDXCodes.DataBindings.Add("Checked", _orphanDxCodesDV, "IncludeAddlDiagCodes");
                // In ICD-9 mode the same twelve editors are rebound to the Icd9OrphanDiagCode
                // columns, so switching modes reuses the controls and keeps the slot numbering.
                _generalView.orphanDiagCode1.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode1");
                _generalView.orphanDiagCode2.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode2");
                _generalView.orphanDiagCode3.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode3");
                _generalView.orphanDiagCode4.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode4");
                _generalView.orphanDiagCode5.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode5");
                _generalView.orphanDiagCode6.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode6");
                _generalView.orphanDiagCode7.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode7");
                _generalView.orphanDiagCode8.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode8");
                _generalView.orphanDiagCode9.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode9");
                _generalView.orphanDiagCode10.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode10");
                _generalView.orphanDiagCode11.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode11");
                _generalView.orphanDiagCode12.DataBindings.Add("EditValue", _orphanDxCodesDV, "Icd9OrphanDiagCode12");

                // These IDs are read from the Icd9 columns to match the bindings just made, with
                // the same DBNull-to-null rule and the same Int32 unboxing requirement.
                int? diagID1 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode1"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode1"];
                int? diagID2 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode2"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode2"];
                int? diagID3 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode3"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode3"];
                int? diagID4 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode4"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode4"];
                int? diagID5 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode5"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode5"];
                int? diagID6 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode6"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode6"];
                int? diagID7 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode7"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode7"];
                int? diagID8 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode8"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode8"];
                int? diagID9 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode9"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode9"];
                int? diagID10 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode10"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode10"];
                int? diagID11 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode11"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode11"];
                int? diagID12 = _orphanDxCodesDV[0]["Icd9OrphanDiagCode12"] == DBNull.Value ? (int?)null : (int?)_orphanDxCodesDV[0]["Icd9OrphanDiagCode12"];

                // Lookups and tooltips work the same way for either code set; only the IDs passed
                // in differ.
                ResolveDescriptionsInBackground(diagID1, diagID2, diagID3, diagID4, diagID5, diagID6, diagID7, diagID8, diagID9, diagID10, diagID11, diagID12);
            }
        }

        /// <summary>
        /// The method returns as soon as the worker is started; response handling and tooltips
        /// happen later, when RunWorkerCompleted fires. A second call made before the first
        /// completes starts a separate worker with its own results, and whichever worker completes
        /// last leaves its tooltips on the editors.
        /// </summary>
        private void ResolveDescriptionsInBackground(int? diagID1, int? diagID2, int? diagID3, int? diagID4, int? diagID5, int? diagID6, int? diagID7, int? diagID8, int? diagID9, int? diagID10, int? diagID11, int? diagID12)
        {
            // One factory instance is shared by all twelve ResolveDiagnosisDescription calls
            // below.
            var factory = new FutureBrokerFactory();
            // All twelve lookups are started on the calling thread, before the worker exists.
            // Their results are read by the tooltip code below once the worker has completed.
            var resolverData1 = ResolveDiagnosisDescription(diagID1, factory);
            var resolverData2 = ResolveDiagnosisDescription(diagID2, factory);
            var resolverData3 = ResolveDiagnosisDescription(diagID3, factory);
            var resolverData4 = ResolveDiagnosisDescription(diagID4, factory);
            var resolverData5 = ResolveDiagnosisDescription(diagID5, factory);
            var resolverData6 = ResolveDiagnosisDescription(diagID6, factory);
            var resolverData7 = ResolveDiagnosisDescription(diagID7, factory);
            var resolverData8 = ResolveDiagnosisDescription(diagID8, factory);
            var resolverData9 = ResolveDiagnosisDescription(diagID9, factory);
            var resolverData10 = ResolveDiagnosisDescription(diagID10, factory);
            var resolverData11 = ResolveDiagnosisDescription(diagID11, factory);
            var resolverData12 = ResolveDiagnosisDescription(diagID12, factory);

            // If DisplayMember already contains a colon, it is used as is. Otherwise the first
            // cell of the first response table is appended after " : ". For example, a
            // DisplayMember of "E11.9" with a first cell of "Type 2 diabetes" becomes "E11.9 :
            // Type 2 diabetes". If the first response table is missing or empty, nothing is
            // appended after the separator. A null result sets "", which also clears any tooltip
            // left from an earlier binding.
            Action setToolTips = () =>
            {
            // Slot N's result goes to editor N. DisplayMember is read from DescriptionRow, so
            // every non-null result must carry a row that has that column.
            _generalView.orphanDiagCode1.ToolTip = (resolverData1 != null) ?
                (resolverData1.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData1.DescriptionRow["DisplayMember"].ToString()
                    : resolverData1.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData1.Response)) : "";
            _generalView.orphanDiagCode2.ToolTip = (resolverData2 != null) ?
                (resolverData2.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData2.DescriptionRow["DisplayMember"].ToString()
                    : resolverData2.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData2.Response)) : "";
            _generalView.orphanDiagCode3.ToolTip = (resolverData3 != null) ?
                (resolverData3.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData3.DescriptionRow["DisplayMember"].ToString()
                    : resolverData3.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData3.Response)) : "";
            _generalView.orphanDiagCode4.ToolTip = (resolverData4 != null) ?
                (resolverData4.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData4.DescriptionRow["DisplayMember"].ToString()
                    : resolverData4.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData4.Response)) : "";
            _generalView.orphanDiagCode5.ToolTip = (resolverData5 != null) ?
                (resolverData5.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData5.DescriptionRow["DisplayMember"].ToString()
                    : resolverData5.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData5.Response)) : "";
            _generalView.orphanDiagCode6.ToolTip = (resolverData6 != null) ?
                (resolverData6.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData6.DescriptionRow["DisplayMember"].ToString()
                    : resolverData6.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData6.Response)) : "";
            _generalView.orphanDiagCode7.ToolTip = (resolverData7 != null) ?
                (resolverData7.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData7.DescriptionRow["DisplayMember"].ToString()
                    : resolverData7.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData7.Response)) : "";
            _generalView.orphanDiagCode8.ToolTip = (resolverData8 != null) ?
                (resolverData8.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData8.DescriptionRow["DisplayMember"].ToString()
                    : resolverData8.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData8.Response)) : "";
            _generalView.orphanDiagCode9.ToolTip = (resolverData9 != null) ?
                (resolverData9.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData9.DescriptionRow["DisplayMember"].ToString()
                    : resolverData9.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData9.Response)) : "";
            _generalView.orphanDiagCode10.ToolTip = (resolverData10 != null) ?
                (resolverData10.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData10.DescriptionRow["DisplayMember"].ToString()
                    : resolverData10.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData10.Response)) : "";
            _generalView.orphanDiagCode11.ToolTip = (resolverData11 != null) ?
                (resolverData11.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData11.DescriptionRow["DisplayMember"].ToString()
                    : resolverData11.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData11.Response)) : "";
            _generalView.orphanDiagCode12.ToolTip = (resolverData12 != null) ?
                (resolverData12.DescriptionRow["DisplayMember"].ToString().Contains(":") ?
                    resolverData12.DescriptionRow["DisplayMember"].ToString()
                    : resolverData12.DescriptionRow["DisplayMember"].ToString() +
                      " : " + FirstCellText(resolverData12.Response)) : "";
            };

            // A new worker is created on each call, and its completion handler disposes it, so no
            // worker is reused across calls.
            var worker = new BackgroundWorker();

            // The list holds the twelve results in slot order, including nulls; both worker
            // handlers skip the null entries.
            var diagnosisDescriptions = new List<ResolveDescriptionData>()
            {
                resolverData1,
                resolverData2,
                resolverData3,
                resolverData4,
                resolverData5,
                resolverData6,
                resolverData7,
                resolverData8,
                resolverData9,
                resolverData10,
                resolverData11,
                resolverData12
            };

            // This handler runs on a thread-pool thread and reads Success of each non-null
            // Response there. RunWorkerCompleted is raised only after this loop returns, so the
            // completion handler sees responses whose Success has already been read.
            worker.DoWork += (obj, doWorkArgs) =>
            {
                foreach (var diagnosisDescription in diagnosisDescriptions)
                {
                    // A null entry has no response to read, so it is skipped here and again in the
                    // completion handler.
                    if (diagnosisDescription != null)
                    {
                        ServiceResponse serviceResponse = diagnosisDescription.Response;
                        var success = serviceResponse.Success;
                    }
                }
            };

            // RunWorkerAsync is called from the UI thread, so BackgroundWorker raises this event
            // back on that thread, which allows the handler to touch the controls.
            worker.RunWorkerCompleted += (obj, completedArgs) =>
            {
                foreach (var diagnosisDescription in diagnosisDescriptions)
                {
                    if (diagnosisDescription != null)
                    {
                        // Each response is handled together with its own description row, and all
                        // of them are handled before any tooltip is built, so setToolTips reads
                        // the rows after HandleResolveDiagnosisResponse has processed them.
                        HandleResolveDiagnosisResponse(diagnosisDescription.Response, diagnosisDescription.DescriptionRow);
                    }
                }

                // Tooltips are set last, after every non-null response has been handled.
                setToolTips();
                // The worker disposes itself here, after its last use; the lambda captures the
                // worker variable declared above.
                worker.Dispose();
            };

            // This starts DoWork on another thread, and the method returns right after this call.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The response's Data must be non-null. The method returns the first cell of the first
        /// table as text, or "" when there is no table or the first table has no rows. A DBNull
        /// cell also gives "", because DBNull.ToString returns an empty string.
        /// </summary>
        private static string FirstCellText(QueryServiceResponse response)
        {
            var tables = response.Data.Tables;
            return (tables.Count > 0 && tables[0].Rows.Count > 0) ? tables[0].Rows[0][0].ToString() : "";
        }
    }
}
