using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// The floating temperature windows (View > External display): one per graph, fed with the
    /// main window's current values. Position, size and whether a window is open are kept in the
    /// graph's TemperatureWindowInformation, so windows open at closing come back after the next
    /// connect.
    /// </summary>
    public partial class State
    {
        private readonly Dictionary<GraphName, UI.FloatingTemperatureForm> floatingTemperatureWindows = new Dictionary<GraphName, UI.FloatingTemperatureForm>();
        private bool closingAllFloatingTemperatureWindows;

        public void ShowFloatingTemperatureWindow(DataCollector dataCollector, GraphOptions graphOptions, MainForm mainForm)
        {
            if (graphOptions == null || dataCollector == null)
                return;

            GraphName graphName = graphOptions.Name;
            UI.FloatingTemperatureForm window;
            if (floatingTemperatureWindows.TryGetValue(graphName, out window) && !window.IsDisposed)
            {
                window.Activate();
                return;
            }

            TemperatureWindowInformation information = Preferences.GetTemperatureWindowInformation(dataCollector.GetDeviceType(), graphName);
            var descriptor = new FloatingTemperatureFormDescriptor
            {
                Location = information.WindowLocation,
                Size = information.WindowSize,
                WindowState = information.WindowState,
            };
            window = new UI.FloatingTemperatureForm(graphName, descriptor);
            UI.FloatingTemperatureForm shown = window;
            // The main window passes the texts of the value display's graphs only; a graph not
            // shown there takes its value from the collector.
            MainForm.CurrentValuesUpdatedCallback update = values =>
            {
                double value;
                if (!graphOptions.ShowInDisplay && dataCollector.GetCurrentValue(graphName, out value))
                    shown.SetValue(MainForm.FormatCurrentValue(graphName, value));
                else
                    shown.OnCurrentValuesUpdated(values);
            };
            mainForm.CurrentValuesUpdated += update;
            shown.FormClosed += (sender, e) =>
            {
                mainForm.CurrentValuesUpdated -= update;
                information.WindowState = shown.WindowState;
                information.WindowLocation = shown.WindowState == FormWindowState.Normal ? shown.Location : shown.RestoreBounds.Location;
                information.WindowSize = shown.WindowState == FormWindowState.Normal ? shown.Size : shown.RestoreBounds.Size;
                if (!closingAllFloatingTemperatureWindows)
                    information.Open = false;
                floatingTemperatureWindows.Remove(graphName);
            };
            information.Open = true;
            floatingTemperatureWindows[graphName] = window;
            window.Show(mainForm);
        }

        public void CloseFloatingTemperatureWindow(DataCollector dataCollector, GraphName graphName, MainForm mainForm)
        {
            UI.FloatingTemperatureForm window;
            if (floatingTemperatureWindows.TryGetValue(graphName, out window))
                window.Close();
        }

        public bool IsFloatingTemperatureWindowOpen(GraphName graphName)
        {
            UI.FloatingTemperatureForm window;
            return floatingTemperatureWindows.TryGetValue(graphName, out window) && !window.IsDisposed;
        }

        /// <summary>Opens the windows of the active graphs that were open when they were last used.</summary>
        public void LoadandShowFloatingTempraturesfromPreferences(DataCollector dataCollector, MainForm mainForm)
        {
            Dictionary<GraphName, TemperatureWindowInformation> informations = Preferences.DeviceGraphLists.GetTemperatureWindowInformations();
            foreach (GraphOptions options in Preferences.GetActiveGraphOptionsList())
            {
                TemperatureWindowInformation information;
                if (informations.TryGetValue(options.Name, out information) && information.Open)
                    ShowFloatingTemperatureWindow(dataCollector, options, mainForm);
            }
        }

        /// <summary>Closes every floating window but keeps it marked open for the next start.</summary>
        private void CloseAllFloatingTemperatureWindows()
        {
            closingAllFloatingTemperatureWindows = true;
            foreach (UI.FloatingTemperatureForm window in floatingTemperatureWindows.Values.ToList())
                window.Close();
            closingAllFloatingTemperatureWindows = false;
        }
    }
}
