/*
 * Routes status commands from the child components (head exchanger, fast diagram, camera
 * interface, USB monitor, data collector, about form) into the form's text output and
 * per-component ON flags, and runs an orderly shutdown. Each CommandReceiver_* handler switches on
 * a command index: 10 passes text through, and in the component handlers 10000 sets the
 * component's ON flag and 10002 clears it. The first close request is cancelled and a background
 * thread stops each component by sending 10002 and polling its flag every 100 ms. That thread then
 * saves window and diagram preferences, disconnects the data collector and closes the form on the
 * UI thread.
 */
using Diagram;
using FastCameraInterface;
using FastDiagram;
using MRG.Controls.UI;
using NLog;
using System;
using System.Drawing;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using UsbMonitorNamespace;
using Timer = System.Timers.Timer;

namespace CompactPlusConnect;

public partial class MainForm : Form
{
    private void InstanceSetupToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // Opens the setup form at the main window's desktop location, using the stored
        // next-instance name from preferences.
        var cPCplusACKForm = new UI.CPCplusACKForm(State.Get().Preferences.StartnextInstanceName, true){StartPosition = FormStartPosition.Manual, Location = DesktopLocation};
        cPCplusACKForm.Show();
    }

    private void CommandReceiver_SetTextForm(int CommandIndex, uint[] Commands, string Text)
    {
        switch (CommandIndex)
        {
            // Index 1000 writes the form's current location and size to the text output; the other
            // listed indexes are accepted and ignored.
            case 1000:
                SetText("Location: " + Location);
                SetText("Size: " + Size);
                break;
            case 10:
                break;
            case 1100:
                break;
            case 10000:
                break;
        }
    }

    private void CommandReceiver_Datacollector(int CommandIndex, uint[] Commands, string Text)
    {
        // Only index 10 is acted on; every other index is dropped silently.
        if (CommandIndex == 10)
        {
            SetText(Text);
        }
    }

    private void CommandReceiver_AboutForm(int CommandIndex, uint[] Commands, string Text)
    {
        if (CommandIndex != 10)
        {
            return;
        }

        SetText(Text);
    }

    private void CommandReceiver_Headexchanger(int CommandIndex, uint[] Commands, string Text)
    {
        switch (CommandIndex)
        {
            case 10:
                SetText(Text);
                break;
            case 1000:
                // Index 1000 is handed to the UI handler, which marshals itself onto the diagram's
                // thread.
                CommandReceiver_Headexchanger_UI(CommandIndex, Commands, Text);
                break;
            case 10000:
                SetText(Text);
                // ShutDownProcess_Func polls HeadExchangerON, so clearing it on 10002 is what ends
                // that wait.
                HeadExchangerON = true;
                break;
            case 10002:
                SetText(Text);
                HeadExchangerON = false;
                break;
        }
    }

    private void CommandReceiver_Headexchanger_UI(int CommandIndex, uint[] Commands, string Text)
    {
        if (fastDiagram.InvokeRequired)
        {
            // Re-invokes this method on the thread that owns fastDiagram, then returns so the body
            // runs exactly once, on that thread.
            fastDiagram.Invoke(CommandReceiver_Headexchanger_UI, CommandIndex,Commands,Text);
            return;
        }

        if (CommandIndex != 1000)
        {
            return;
        }

        // Reading and graphing start only when a data collector exists; reading is started before
        // the graph.
        if (dataCollector != null)
        {
            StartReading();
            StartGraph();
        }
    }

    private void CommandReceiver_FastDiagram(int CommandIndex, uint[] Commands, string Text)
    {
        switch (CommandIndex)
        {
            case 10:
                SetText(Text);
                break;
            case 1000:
                DiagramSaveProcessFunc();
                break;
            case 1200:
                // Indexes 1200 and 1300 show and hide the loading circle.
                SetLoadingCircle(true);
                break;
            case 1300:
                SetLoadingCircle(false);
                break;
            case 1400:
            {
                // Index 1400 hides the loading circle, then saves the graph lists. If the graph
                // dictionary is null or empty, nothing is saved.
                SetLoadingCircle(false);
                if (fastDiagram.currentGraphDictionary == null || fastDiagram.currentGraphDictionary.Count < 1)
                {
                    break;
                }

                var graphNames = new GraphName[fastDiagram.currentGraphDictionary.Count];
                var enabledGraphNames = new GraphName[fastDiagram.currentGraphDictionaryEnabledGraphs.Count];
                var graphCount = 0;
                foreach (var graph in fastDiagram.currentGraphDictionary)
                {
                    // Keys that are not GraphName members are skipped. Both arrays are trimmed
                    // to their parsed counts.
                    if (Enum.TryParse<GraphName>(graph.Key, out var graphName))
                    {
                        graphNames[graphCount] = graphName;
                        graphCount++;
                    }
                }

                var enabledGraphCount = 0;
                foreach (var enabledGraph in fastDiagram.currentGraphDictionaryEnabledGraphs)
                {
                    if (Enum.TryParse<GraphName>(enabledGraph.Key, out var enabledGraphName))
                    {
                        enabledGraphNames[enabledGraphCount] = enabledGraphName;
                        enabledGraphCount++;
                    }
                }

                // If no key parsed, preferences are left unchanged, even when some enabled names
                // did parse. Example: keys "A", "B" and a non-member key give graphCount 2, so
                // graphNames is trimmed from 3 to 2 entries.
                if (graphCount <= 0)
                {
                    break;
                }

                Array.Resize(ref graphNames, graphCount);
                Array.Resize(ref enabledGraphNames, enabledGraphCount);
                // Update receives both the full list and the enabled list, each holding only
                // parsed GraphName values.
                State.Get().Preferences.DeviceGraphLists.Update(graphNames, enabledGraphNames);
                break;
            }
            case 10000:
                SetText(Text);
                FastDiagramControlON = true;
                break;
            case 10002:
                SetText(Text);
                FastDiagramControlON = false;
                break;
            case 1100:
                break;
        }
    }

    private void CommandReceiver_FastCameraInterface(int CommandIndex, uint[] Commands, string Text)
    {
        switch (CommandIndex)
        {
            case 10:
                SetText(Text);
                break;
            case 10000:
                SetText(Text);
                FastCameraInterfaceON = true;
                break;
            case 10002:
                SetText(Text);
                FastCameraInterfaceON = false;
                break;
        }
    }

    private void CommandReceiver_UsbMonitor(int CommandIndex, uint[] Commands, string Text)
    {
        switch (CommandIndex)
        {
            case 10:
                SetText(Text);
                break;
            case 10000:
                SetText(Text);
                UsbMonitorON = true;
                break;
            case 10002:
                SetText(Text);
                UsbMonitorON = false;
                break;
        }
    }

    /// <summary>
    /// Called from any thread. Off the UI thread it marshals through Invoke and discards any
    /// exception, such as one raised while the form is being torn down. On the UI thread the text
    /// goes to currentSetTextForm, or is dropped when that is null.
    /// </summary>
    public void SetText(string text)
    {
        if (base.InvokeRequired)
        {
            try
            {
                if (this != null)
                {
                    Invoke(SetText, text);
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            currentSetTextForm?.SetText(text);
        }
    }

    private void ShutDownProcess_Func()
    {
        // Waits for device-config loading to finish before asking the reconnect and launch
        // processes to stop.
        while (LoadDeviceConfigProcess_ON)
        {
            Thread.Sleep(100);
        }

        // Both stop requests are raised before either wait, so the two processes can wind down at
        // the same time.
        EthernetReconnectProcess_AskforOff = true;
        LaunchCPCplusProcess_AskforOff=true;
        while (LaunchCPCplusProcess_ON)
        {
            Thread.Sleep(100);
        }
        while (EthernetReconnectProcess_ON)
        {
            Thread.Sleep(100);
        }
        if (currentInternalSnapshotTimerProcess!=null&&peakspersecondshowform!=null)
        {
            // Runs on the shutdown thread, so the peaks-per-second form is closed through Invoke.
            Invoke(new Action(peakspersecondshowform.Close));
        }
        // Resets the stored X scale and both Y zoom offsets to 1.0 before the diagram is stopped.
        var X_divsec_per_cm = 1.0;
        var zoomOffsets_Y = new double[2] { 1.0, 1.0 };
        State.Get().Preferences.DiagramSettings.X_divsec_per_cm = X_divsec_per_cm;
        State.Get().Preferences.DiagramSettings.ZoomOffsets_Y = zoomOffsets_Y;
        // Each component is stopped the same way: send 10002, then sleep until its receiver clears
        // the ON flag. A component that never reports 10002 keeps this loop running.
        fastDiagram.Command(10002, new uint[1], "SendStop to FastDiagram");
        while (FastDiagramControlON)
        {
            Thread.Sleep(100);
        }
        RightPanelCloseFunc();
        currentCameraInterface.Command(10002, new uint[1], "SendStop to CameraInterface");
        while (FastCameraInterfaceON)
        {
            Thread.Sleep(100);
        }
        currentUsbMonitor.Command(10002, new uint[1], "SendStop to UsbMonitor");
        while (UsbMonitorON)
        {
            Thread.Sleep(100);
        }

        // When formHeadexchanger is null no stop is sent, and the wait ends at once only if
        // HeadExchangerON is already false.
        formHeadexchanger?.Command(10002, new uint[1], "SendStop to HeadExchanger");
        while (HeadExchangerON)
        {
            Thread.Sleep(100);
        }

        if (currentInternalSnapshotTimerProcess != null)
        {
            currentInternalSnapshotTimerProcess_ON = false;
            currentInternalSnapshotTimerProcess.Stop();
        }
        if (currentSaveProcess_ON)
        {
            currentSaveProcess_askforOFF=true;
            while (currentSaveProcess_ON)
            {
                Thread.Sleep(100);
            }
        }
        State.Get().mainWindowInfo.WindowSize=Size;
        State.Get().mainWindowInfo.Location=Location;
        // For an off-screen, non-maximized window, the saved location moves inward by 1/50 of the
        // size and the saved size shrinks by 1/25. Example: 1000x800 at (-2000,100) is saved as
        // 960x768 at (-1980,116).
        if (!IsOnScreen(Location)&&(WindowState!=FormWindowState.Maximized))
        {
            Point ocurrentlocation = new Point((Location.X + Size.Width / 50), (Location.Y + Size.Height / 50));
            Size ocurrentwindowsize = new Size((Size.Width - Size.Width / 25), (Size.Height - Size.Height / 25));
            State.Get().mainWindowInfo.WindowSize=ocurrentwindowsize;
            State.Get().mainWindowInfo.Location=ocurrentlocation;
        }
        State.Get().Preferences.UI.DiagramSplitContainer_SplitterDistance=GetdiagramSplitContainerSplitterDistance();

        State.Get().mainWindowInfo.WindowState = WindowState;
        Thread.Sleep(100);
        DisconnectDataCollectors();
        Thread.Sleep(300);
        // FormCloseFunc closes on the UI thread; because ShutDownProcess_ON is already true, that
        // second FormClosing is not cancelled.
        FormCloseFunc();
    }

    public void FormClosingFunc(object Sender, FormClosingEventArgs e)
    {
        // The first close request is cancelled and the shutdown thread takes over. The flag stays
        // set, so any later close request is let through.
        if (!ShutDownProcess_ON)
        {
            e.Cancel = true;
            ShutDownProcess_ON = true;
            ShutDownProcess = new Thread(ShutDownProcess_Func);
            ShutDownProcess.Start();
        }
    }

    public void FormCloseFunc()
    {
        if (InvokeRequired)
        {
            Invoke(FormCloseFunc);
            return;
        }

        // When a restore was requested, RestoreFinalizer runs instead of Close.
        State.Get().FormClosingPorcessCompletion();
        if (State.Get().restoreRequested)
        {
            State.Get().RestoreFinalizer();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Stops video on the right panel. The hosted child must be a UI.DisplayPanel, or the cast
    /// throws.
    /// </summary>
    public void RightPanelCloseFunc()
    {
        if (base.InvokeRequired)
        {
            try
            {
                if (this != null)
                {
                    Invoke(RightPanelCloseFunc);
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            ((UI.DisplayPanel)rightPanelHost.Child).StopVideo();
        }
    }

    public void DisconnectDataCollectors()
    {
        if (this.InvokeRequired)
        {
            // Invoke blocks until the disconnect has run on the UI thread, so the shutdown
            // thread's following sleep starts after it.
            Invoke(DisconnectDataCollectors);
        }
        else
        {
            var dataCollector = GetDataCollector();
            dataCollector?.Disconnect();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Standard Windows Forms dispose pattern: designer components are released only on an
        // explicit dispose.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
