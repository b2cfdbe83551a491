/*
 * Hosts a web code converter for one encounter in an HTML5 plugin docked inside a panel. It
 * watches every navigation, and a URL containing "/cancel" or "/done" closes the task, with
 * "/done" also marking the codes as converted. OnLoadTask attaches the plugin. OnUnload detaches
 * it and then reports the converted flag to listeners through OnResult.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    [TaskName("Convert Codes")]
    internal class EncounterConvertCodeTask : GenericDetailTaskController, IDisposable
    {
        private const string TITLE = "ICD-9/ICD-10 Code Conversion";
        
        private readonly int _practiceId;

        private readonly GeneralParameters _parameters;

        public EncounterConvertCodeTask(GeneralParameters parameters, int practiceId)
        {
            _parameters = parameters;
            _practiceId = practiceId;
            SetTitle(TITLE);
            
            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;

            // The route needs the encounter GUID upper-cased; for example "ab12" becomes
            // ".../encounter/AB12". A null "EncounterGuid" value throws on ToString.
            string url = string.Format("/icd-converter-ui/#/converter/step1/encounter/{0}",
               parameters["EncounterGuid"].ToString().ToUpper());


            _detail = new GalvatronHtml5Plugin(practiceId, url, false);
            _detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;

            _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;
        }
        
        private bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            // Lower-casing makes the match case-insensitive, so ".../Done" also counts. Contains
            // matches the text anywhere in the URL.
            var urlLower = request.Url.ToLower();

            if (urlLower.Contains("/cancel") || urlLower.Contains("/done"))
            {
                // Only "/done" sets the flag; "/cancel" closes the task without changing it.
                if (urlLower.Contains("/done"))
                {
                    _codeConverted = true;
                }

                MethodInvoker del = () => { Close(); };

                // This callback can run off the UI thread, so Close is marshalled through
                // BeginInvoke. Execution-context flow is suppressed only around that call and is
                // restored on the same thread.
                if (Control.InvokeRequired)
                {
                    System.Threading.ExecutionContext.SuppressFlow();
                    Control.BeginInvoke(del);
                    System.Threading.ExecutionContext.RestoreFlow();
                }
                else
                {
                    Close();
                }
                return true;
            }
            return false;
        }

        private readonly Panel _panel;
        private GalvatronHtml5Plugin _detail;

        /// <summary>
        /// Stays false unless a "/done" navigation was seen, so a cancel or any other close reports
        /// false.
        /// </summary>
        private bool _codeConverted = false;

        public override void OnLoadTask()
        {
            AttachPluginControl(_panel, _detail);
        }

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);
            // The result is sent after the plugin is detached and before base unloading.
            OnResult(new ResultObject(_codeConverted));// Set dialog result and send to all listeners
            base.OnUnload();
        }

        #region IDisposable Members
        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources allocated by the <see cref="EncounterConvertCodeTask"/>
        /// class and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose( bool disposing )
        {
            // When called from the finalizer, disposing is false and nothing is released. _detail
            // is cleared so a second Dispose skips it; _panel is readonly and cannot be cleared.
            if ( disposing )
            {
                if (_panel != null)
                {
                    _panel.Dispose();
                }

                if (_detail != null)
                {
                    _detail.Dispose();
                    _detail = null;
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ~EncounterConvertCodeTask()
        {
            Dispose( false );
        }


        #endregion

    }
}
