using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Parameter Dialog object
    /// Base class for parameterDlgNonLT, parameterDlgLT,
    /// ParameterPanelNonLT and ParameterPanelLT (either dialogs or panels)
    /// </summary>
    public class ParameterForm : Form
    {
        protected bool isFillingDialog;                                 // Variable for control event. Inhibits event execute.

        private Thread GetConfigProcess;

        public Device pyrometer;        // Saved instance to pyrometer. It is passed on the constructor of the parameter dialog/panel

        private PyrometerCommunication.Devices.PyroConfig initialPyroConfig;

        public bool factorydefaulteresetaccepted;

        private System.Windows.Forms.Timer FillingDialogTimer;

        private bool FillingDialogTimerON;

        private System.ComponentModel.IContainer components;

        protected List<Label> visualAlarmUnitLabels = new List<Label>();          // For filling units of the visual alarm in use.
        protected List<UnitLabel> temperatureUnitLabels = new List<UnitLabel>();  // For filling units of temperature thresholds.
        protected List<UnitLabel> hysteresisUnitLabels = new List<UnitLabel>();   // For filling units of temperature thresholds.

        protected bool restoreInitialPyroConfigAfterClose = true;                 // Thresholds of visual alarm are changed when this object is created and configuration 
                                                                                  // are restored when the dialog is closed. But for multipixel it is no necessary.
        private readonly object pyrometerLock = new object();


        public ParameterForm()
        {

        }

        /// <summary>
        /// Base constructor, called by subclasses.
        /// </summary>
        protected ParameterForm(Device pyrometer)
        {

            this.pyrometer = pyrometer;
            factorydefaulteresetaccepted = false;
            if (pyrometer != null)
            {
                // This snapshot is taken at construction and is what RestoreLastPyrometerConfig
                // sends back. It stays null when no device is given.
                initialPyroConfig = (PyroConfig)pyrometer.GetConfig().Clone();
            }

            // The window counts from construction, not from when the form is shown. The timer
            // stops on its first tick, so the flag is cleared once and never set again.
            this.FillingDialogTimerON = true;
            this.FillingDialogTimer = new System.Windows.Forms.Timer();
            this.FillingDialogTimer.Interval = 2000;

            this.FillingDialogTimer.Tick += new System.EventHandler(this.InitializationTimer_Tick);
            this.FillingDialogTimer.Start();
        }


        private void InitializationTimer_Tick(object sender, EventArgs e)
        {
            this.FillingDialogTimer.Stop();
            this.FillingDialogTimerON = false;
        }

        protected bool LoadPyrometerConfig()
        {
            return pyrometer.load(false);
        }

        /// <summary>
        /// Subclasses must override this, because the base version throws and the factory reset
        /// ends by calling it.
        /// </summary>
        protected virtual void FillDialog(bool fromFactoryrest, Device pyrometer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Subclasses must override this, because the base version throws and Control_ValueChanged
        /// calls it once the start-up window has passed.
        /// </summary>
        protected virtual void Apply(bool force = false)
        {
            throw new NotSupportedException();
        }


        protected void RestoreLastPyrometerConfig()
        {
            pyrometer.ApplyConfig(this.initialPyroConfig, false);
        }

        protected void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, this.GetType().FullName);
        }

        /// <summary>
        /// This method is called when a value of parameter is changed
        ///     send command to pyrometer for change the parameter
        ///     read the value just set
        ///     update the dialog
        /// </summary>
        /// <param name="sender">the control which send a command</param>
        /// <param name="e">Control args</param>
        public virtual void Control_ValueChanged(object sender, EventArgs e)
        {
            if (isFillingDialog)
            {
                // While the dialog is being filled, this event must be inhibited
                return;
            }

            // Edits raised within 2 seconds of construction are dropped. Only after the timer's
            // first tick does a change reach Apply.
            if (FillingDialogTimerON)
            {
                return;
            }

            Apply(false);
        }

        /// <summary>
        /// Send command to change the baudrate via the USB serial port
        /// </summary>
        /// <param name="sender">should be the value of the combo box</param>
        /// <param name="e">Control args</param>
        protected virtual void BaudrateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isFillingDialog)
            {  // While the dialog is being filled, this event must be inhibited
                return;
            }

            ComboBox baudrateComboBox = (ComboBox)sender;
            Pyro.BaudRate baudRate = GetComboBoxBaudRate(baudrateComboBox);



            // Reading is stopped before the rate change and restarted afterwards, whether or not
            // the change succeeded.
            pyrometer.StopReading();
            if (!pyrometer.SetBaudRateConfig(baudRate.FromBaudRate(), false))
            {
                MessageBox.Show("Warning: baud rate could not be changed");
            }
            pyrometer.StartReading(State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
        }

        protected Pyro.BaudRate GetComboBoxBaudRate(ComboBox comboBox)
        {
            // Items must be numeric strings. Int32.Parse throws on other text and on a null
            // selection, and a number with no matching Pyro.BaudRate member still casts without
            // error.
            return (Pyro.BaudRate)Int32.Parse((String)comboBox.SelectedItem);
        }

        /// <summary>
        /// Send command to reset the pyrometer parameters to factory default
        /// update the dialog
        /// </summary>
        /// <param name="sender">the button "factory default"</param>
        /// <param name="e">Control args</param>
        protected virtual void FactoryDefaultButton_Click(object sender, EventArgs e)
        {
            // The flag is cleared first, so a declined prompt leaves it false.
            factorydefaulteresetaccepted = false;
            if (DialogResult.Yes != Strings.RESET_FACTORY_DEFAULT_QUESTION.ShowYesNoQuestion())
                return;

            factorydefaulteresetaccepted = true;

            pyrometer.StopReading();
            GetConfigProcess = new Thread(new ThreadStart(GetConfigProcessFunc));
            GetConfigProcess.Start();
        }

        private void GetConfigProcessFunc()
        {
            lock (pyrometerLock)
            {
                // The burst string is read before the reset so that it can be written back after
                // the device is reloaded.
                var burstString = pyrometer.GetConfig().BurstString;
                if (!pyrometer.ResetFactoryDefault())
                {
                    pyrometer.StartReading(State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
                    return;
                }
                // This waits five seconds after a successful reset before checking the port and
                // reloading.
                System.Threading.Thread.Sleep(5000);

                // If the port is no longer open, the form closes instead of reloading.
                if (!pyrometer.comm.CheckPortOpen())
                {
                    if (!this.IsDisposed)
                    {
                        this.BeginInvoke(new MethodInvoker(this.Close));
                    }
                    return;
                }

                // The burst is turned off, then the configuration is reloaded, then the saved
                // burst string and the preferred temperature unit are applied, and only then does
                // reading resume.
                pyrometer.TurnBurstOff();
                pyrometer.load(true);
                pyrometer.SetBurstString(burstString, false);
                pyrometer.SetTemperatureUnit(State.Get().Preferences.Fahrenheit ? TemperatureUnit.Fahrenheit : TemperatureUnit.Celsius, false);

                pyrometer.StartReading(State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
            }
            // This runs after the lock is released. It takes the same lock again on the UI thread
            // before refilling the dialog with fromFactoryrest set.
            GetConfigProcessFuncReady();
        }
        private delegate void GetConfigProcessFuncReadyConsumer();
        private void GetConfigProcessFuncReady()
        {
            // Calls from the worker thread are passed to the UI thread with Invoke, which blocks
            // until FillDialog returns.
            if (InvokeRequired)
            {

                if (!this.IsDisposed)
                {
                    try
                    {
                        this.Invoke(new GetConfigProcessFuncReadyConsumer(GetConfigProcessFuncReady));
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (InvalidOperationException) when (this.IsDisposed || !this.IsHandleCreated)
                    {
                    }
                }
            }
            else
            {
                lock (pyrometerLock)
                {
                    FillDialog(true, pyrometer);
                }
            }
        }

        /// <summary>
        /// Helper function to convert a temperature in the local temp unit to a 1/10 unit, as required by Miralor
        /// An offset of 1000 (in 1/10 units) is also added
        /// </summary>
        /// <param name="d">A temperature, in local temp unit</param>
        /// <returns>Value in 1/10 units with offset added</returns>
        protected static decimal TemperatureToMiralor(decimal d)
        {
            // Example: a value that converts to 25 °C gives 25 * 10 + 1000 = 1250.
            return (decimal)FormUtil.LocalTempUnitToCelsius(d) * 10 + 1000;
        }

        /// <summary>
        /// Helper function to convert a temperature difference read from Miralor in 1/10 units
        /// </summary>
        /// <param name="d">A decimal value in 1/10 units, divided by 10 before conversion</param>
        /// <returns>the converted temperature difference</returns>
        protected static decimal MiralorDiffToTemperature(decimal d)
        {
            // Example: 50 is divided down to 5 before conversion.
            return FormUtil.CelsiusDifferenceToLocalTempUnit((double)(d / 10));
        }

        /// <summary>
        /// This code was generated by the visual design tool and should not be modified.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "ParameterForm";
        }
    }
}
