/*
 * Polls the Windows last-input time every ten seconds and compares the time since the last
 * keyboard or mouse input with IdleInterval. When that idle time is longer than the interval, the
 * timer stops and IdlenessDetected is raised; otherwise TimeDifferenceChanged reports the
 * remaining margin through CurrentDifference. HandleLockout then shows a modal splash screen
 * driven by the nested StateManager. StateManager swaps between a lock control and a login
 * control. If the dialog reports failure the whole application exits; otherwise Unlocked is
 * raised.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class IdlenessController
    {
        /// <summary>
        /// Supplies the splash screen's current control. Every assignment to Control raises
        /// ControlChanged so the host can swap what it displays. The flow runs from the lock
        /// control to the login control, then either to Exited with an OK result or back to the
        /// lock control.
        /// </summary>
        public class StateManager : IStateManager
        {
            public event EventHandler Exited;
            public event EventHandler ControlChanged;

            /// <summary>
            /// Picks the lock message from whether the lock was user-initiated, then shows the lock
            /// control through the Control setter, which raises ControlChanged.
            /// </summary>
            public void Run()
            {
                if (_userInitiated)
                {
                    _lockControl.LockMessage = "This application is in use but has been locked by the user.";
                }
                else
                {
                    _lockControl.LockMessage = "This application is in use but has been automatically locked due to a period of inactivity.";
                }
                Control = _lockControl;
            }

            public Control Control
            {
                get
                {
                    return this._currentControl;
                }
                set
                {
                    this._currentControl = value;
                    // The null check lets the setter run before anyone subscribes without
                    // throwing.
                    if (this.ControlChanged != null)
                    {
                        this.ControlChanged(this, EventArgs.Empty);
                    }
                }
            }

            public DialogResult Result
            {
                get
                {
                    return this._result;
                }
            }

            /// <summary>
            /// Starts as Cancel, and only a successful login changes it to OK, so closing by any
            /// other path reports Cancel.
            /// </summary>
            private DialogResult _result = DialogResult.Cancel;
            private Control _currentControl;
            private Superbill.Windows.UI.Controls.UILockSplashControl _lockControl = new Superbill.Windows.UI.Controls.UILockSplashControl();
            private string _username = string.Empty;
            private bool _userInitiated;

            public StateManager(string username, bool userInitiated, string practiceName)
            {
                _username = username;
                _userInitiated = userInitiated;
                _lockControl.Unlock += new EventHandler(lockControl_Unlock);
                _lockControl.PracticeName = practiceName;
                _lockControl.UserName = username;
            }

            /// <summary>
            /// Each unlock request builds a fresh non-blocking login prefilled with the locked
            /// user's name and attaches its own success and cancel handlers.
            /// </summary>
            private void lockControl_Unlock(object sender, EventArgs e)
            {
                LoginController controller = new LoginController();
                controller.Reason = LoginController.LoginReason.Unlock;
                controller.Blocking = false;
                controller.Username = _username;
                controller.LoginSuccessful += new EventHandler(LoginController_LoginSuccessful);
                controller.LoginCancelled += new EventHandler(LoginController_LoginCancelled);
                this.Control = controller.Control;
            }

            private void LoginController_LoginSuccessful(object sender, EventArgs e)
            {
                this._result = System.Windows.Forms.DialogResult.OK;
                if (this.Exited != null)
                {
                    this.Exited(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Cancelling the login goes back to the lock screen and leaves Result unchanged, so
            /// the user stays locked.
            /// </summary>
            private void LoginController_LoginCancelled(object sender, EventArgs e)
            {
                this.Control = _lockControl;
            }
        }
        
        public event EventHandler IdlenessDetected;
        public event EventHandler Unlocked;
        public event EventHandler TimeDifferenceChanged;

        public TimeSpan IdleInterval
        {
            get { return _idleInterval; }
            set { _idleInterval = value; }
        }

        public TimeSpan CurrentDifference
        {
            get { return _currentDifference; }
        }

        private System.Timers.Timer _timer;
        /// <summary>
        /// With the MaxValue default, idle time minus the interval is always hugely negative, so
        /// nothing is detected until IdleInterval is set.
        /// </summary>
        private TimeSpan _idleInterval = TimeSpan.MaxValue;
        private string _username = string.Empty;

        private TimeSpan _currentDifference = TimeSpan.MaxValue;

        public IdlenessController()
        {
            _timer = new System.Timers.Timer();
            // 10000 ms, so idleness is noticed up to ten seconds after the interval passes.
            _timer.Interval = 10000;
            // No SynchronizingObject is set, so Elapsed and the events raised from it run on a
            // thread-pool thread, not the UI thread.
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void HandleLockout(string username, bool userInitiated, string practiceName)
        {
            _username = username;
            SplashScreenController screen = new SplashScreenController();
            screen.StateManager = new StateManager(username, userInitiated,practiceName);

            // Blocks until the splash screen closes.
            bool result = screen.ShowDialog();

            // After a successful unlock the timer is not restarted here; Start must be called
            // again to resume polling.
            if (!result)
            {
                Application.Exit();
            }
            else
            {
                if (this.Unlocked != null)
                {
                    this.Unlocked(this, EventArgs.Empty);
                }
            }
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stays 0 if GetLastInputInfo returns false, so that tick counts as no idleness.
            int idle = 0;
            LASTINPUTINFO info = new LASTINPUTINFO();
            // The API requires cbSize to be set to the structure size before the call.
            info.cbSize = Marshal.SizeOf(info);
            info.dwTime = 0;

            int envTicks = Environment.TickCount;

            try
            {
                if (GetLastInputInfo(ref info))
                {
                    int lastInputTick = info.dwTime;

                    // Both values are milliseconds since system start, so their difference is the
                    // idle time in milliseconds.
                    idle = envTicks - lastInputTick;
                }
            }
            catch (EntryPointNotFoundException)
            {
                // If the API entry point is missing, polling stops for good on the first tick.
                this.Stop();
                return;
            }

            TimeSpan idleSpan = new TimeSpan(0, 0, 0, 0, idle);

            // For example, 20 minutes idle with a 15-minute interval gives +5 minutes, and 12
            // minutes idle gives −3 minutes.
            _currentDifference = idleSpan.Subtract(_idleInterval);

            // Any positive difference has positive TotalHours. Stopping first keeps later ticks
            // from raising detection again while the lock is shown.
            if (_currentDifference.TotalHours > 0)
            {
                this.Stop();
                OnIdlenessDetected();
            }
            else
            {
                if (this.TimeDifferenceChanged != null)
                {
                    this.TimeDifferenceChanged(this, EventArgs.Empty);
                }
            }
        }

        private void OnIdlenessDetected()
        {
            if (this.IdlenessDetected != null)
            {
                IdlenessDetected(this, EventArgs.Empty);
            }
        }


        #region Windows API for Idle Time

        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cbSize;
            [MarshalAs(UnmanagedType.U4)]
            public int dwTime;

            public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }

        #endregion

    }
}
