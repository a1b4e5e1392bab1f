/*
 * A WPF dialog that lets the user choose which input pin of a CTxM device carries one required pin
 * function, and edit that pin through an IOPinControl hosted in WinForms. Fill must be called
 * first with the device and the function. It selects the pin that already holds the function, or
 * else assigns the function to the first pin whose function is Invalid. If neither exists, it
 * shows a warning and hides OK. Choosing a pin in the combo box strips the function from every
 * other pin and rebuilds the hosted control, whose edits are written back to the device.
 */
using CompactPlusConnect.CTxM;
using CompactPlusConnect.UI;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace CompactPlusConnect.DeviceTypes.CTxM
{
    /// <summary>
    /// ExtmVConfigurator
    /// </summary>
    public partial class ExtmVConfigurator : Window
    {
        /// <summary>
        /// Set by the Loaded handler; until then the public Apply does nothing.
        /// </summary>
        private bool isLoaded;

        private CTxMDevice ctxMDevice;

        private IOPinFunction requiredIOPinFunction;

        private IOPinControl iopinControl;

        /// <summary>
        /// The combo box index, used directly as the pin index passed to IOPinControl.Apply; -1
        /// means no pin is selected yet.
        /// </summary>
        private int IOPin_selectedIndex;

        private string TitleStandard;

        private string TitlewithWarning;

        /// <summary>
        /// True while no pin holds the required function; Control_ValueChanged clears it and shows
        /// OK once one does.
        /// </summary>
        private bool AllPinsusedWarning;

        public event EventHandler IOPincontrol_syncrequired;

        public event EventHandler ModeChanged;

        public event EventHandler UndoSelectionRequired;

        public ExtmVConfigurator()
        {
            InitializeComponent();
            Loaded += ExtmVConfigurator_Loaded;
            IOPin_selectedIndex = -1;
            isLoaded = false;
            TitleStandard = "Select Input Pin:";
            TitlewithWarning = "All Input Pins are used !";
            AllPinsusedWarning = false;
        }

        public void ExtmVConfigurator_Loaded(object sender, RoutedEventArgs e)
        {
            State.Get().ApplyLanguageWPF(this, GetType().FullName);
            BindEnumsToComboBoxes();
            isLoaded = true;
        }

        private void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBoxWpf<_IOPins>(IoPinComboBox, "CompactPlusConnect.CTxM.Enums");
        }

        public void Fill(CTxMDevice locdevice, IOPinFunction loc_requiredIOPinFunction)
        {
            // Both fields are stored before SelectedIndex is assigned, because that assignment
            // raises SelectionChanged, whose handler reads them.
            ctxMDevice = locdevice;
            requiredIOPinFunction = loc_requiredIOPinFunction;
            bool flag = false;
            for (int i = 0; i < locdevice.ctxMConfiguration.IOPins.Length; i++)
            {
                IOPin iOPin = locdevice.ctxMConfiguration.IOPins[i];
                if (iOPin != null)
                {
                    if (iOPin.Function == loc_requiredIOPinFunction)
                    {
                        flag = true;
                        IoPinComboBox.SelectedIndex = iOPin.Index;
                        break;
                    }
                    // The Exists check stops a free pin from being claimed when a later pin
                    // already holds the function. For pins [Invalid, other, required], pin 0 is
                    // skipped and the loop goes on to select pin 2.
                    if (iOPin.Function == IOPinFunction.Invalid && !Array.Exists(locdevice.ctxMConfiguration.IOPins, p => p != null && p.Function == loc_requiredIOPinFunction))
                    {
                        flag = true;
                        ctxMDevice.SetIOPinFunction(iOPin.Index, requiredIOPinFunction, syncToDevice: true);
                        IoPinComboBox.SelectedIndex = iOPin.Index;
                        break;
                    }
                }
            }
            // No pin holds the function and none is free. Pin 0 is shown anyway so the user can
            // reassign it, and OK stays hidden until a pin carries the function.
            if (!flag)
            {
                AllPinsusedWarning = true;
                Title.Text = TitlewithWarning;
                WarningIcon.Source = Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Warning.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                IoPinComboBox.SelectedIndex = 0;
                OKButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Title.Text = TitleStandard;
                AllPinsusedWarning = false;
            }
        }

        public void Control_ValueChanged(object sender, EventArgs e)
        {
            // Each edit in the hosted control is written to the device at once, for the selected
            // pin.
            if (iopinControl != null && IOPin_selectedIndex != -1)
            {
                iopinControl.Apply(ctxMDevice, IOPin_selectedIndex);
            }
            if (!AllPinsusedWarning)
            {
                return;
            }
            // Only in the warning state: rescans the pins so OK reappears once the user has given
            // the required function to a pin.
            for (int i = 0; i < ctxMDevice.ctxMConfiguration.IOPins.Length; i++)
            {
                IOPin iOPin = ctxMDevice.ctxMConfiguration.IOPins[i];
                if (iOPin.Function == requiredIOPinFunction)
                {
                    OKButton.Visibility = Visibility.Visible;
                    AllPinsusedWarning = false;
                    break;
                }
            }
        }

        private void IOPinControl_ModeChanged(object sender, EventArgs e)
        {
            if (IOPin_selectedIndex != -1)
            {
                iopinControl.Apply(ctxMDevice, IOPin_selectedIndex);
            }
        }

        private void IoPinComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IOPin_selectedIndex = IoPinComboBox.SelectedIndex;
            if (IOPin_selectedIndex < 0)
            {
                return;
            }
            for (int i = 0; i < ctxMDevice.ctxMConfiguration.IOPins.Length; i++)
            {
                IOPin iOPin = ctxMDevice.ctxMConfiguration.IOPins[i];
                // Keeps the required function on the selected pin alone by resetting any other pin
                // that holds it to Invalid.
                if (iOPin.Index != IOPin_selectedIndex && iOPin.Function == requiredIOPinFunction)
                {
                    iOPin.Function = IOPinFunction.Invalid;
                }
            }
            // A new control is built on each selection and replaces the hosted child, so handlers
            // are attached only to the control that is currently shown.
            iopinControl = new IOPinControl();
            iopinControl.ApplyLanguages();
            iopinControl.CheckStrings();
            iopinControl.ValueChanged += Control_ValueChanged;
            iopinControl.ModeChanged += IOPinControl_ModeChanged;
            iopinControl.BindEnumsToComboBoxes(((PyroConfig)ctxMDevice.ctxMConfiguration).ModelInfo);
            // Restricts the control to the one function this dialog is configuring.
            iopinControl.EnablecertainIOPinFunctionsonly(new IOPinFunction[] { requiredIOPinFunction });
            iopinControl.Fill(ctxMDevice.ctxMConfiguration, IOPin_selectedIndex);
            WinFormsHost.Child = iopinControl;
        }

        public void Apply()
        {
            // Lets the owner push the current settings; skipped before Loaded or before any pin
            // has been chosen.
            if (isLoaded && iopinControl != null && IOPin_selectedIndex != -1)
            {
                iopinControl.Apply(ctxMDevice, IOPin_selectedIndex);
            }
        }

        public void OkButton_Click(object sender, EventArgs e)
        {
            if (IOPincontrol_syncrequired != null)
            {
                // Tells the owner to sync the pin settings; this dialog is passed as sender, while
                // Cancel forwards the button's sender instead.
                IOPincontrol_syncrequired(this, e);
            }
            Close();
        }

        public void CancelButton_Click(object sender, EventArgs e)
        {
            if (UndoSelectionRequired != null)
            {
                UndoSelectionRequired(sender, e);
            }
            Close();
        }
    }
}
