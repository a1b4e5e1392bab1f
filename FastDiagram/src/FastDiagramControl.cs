/*
 * A WinForms user control that plots several live signals over time from a fixed-size ring buffer,
 * and can freeze, zoom, scroll, save and reload them. Producers call AddData, which writes
 * timestamped rows under the BlockAdddata mutex. A single background thread, started by
 * Command(DiagramMessageON), runs DiagramProcess_Func: a state machine that copies the visible
 * window out of the buffer, rescales the time axis and the two value axes under
 * GraphModifierMutex, draws into a bitmap and hands it to the picture box through Invoke, sleeping
 * 30 ms between frames. UI handlers and public methods do not draw; they set
 * currentDiagramCommand, plus flags such as XZoomcommand or currentMouseClickPoint, and the thread
 * acts on them on its next pass. The owner must call InstallCallback before starting the thread,
 * and Start or SetStartTime before any data is accepted; status and errors come back through
 * CommandToMainForm with the MainMessage codes.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Globalization;
using System.Linq;

namespace FastDiagram
{
	////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Diagram control
	/// </summary>
	///	<remarks> 
	/// Since Version 33 (wide numbers in y axis) y axes numbers kann contain a maxium of 5 ciphers
	///</remarks>
	public class FastDiagramControl : UserControl
	{		
		/// <summary>
		/// Signature of the owner's callback: a message code (one of the MainMessage or
		/// DiagramMessage constants), a UInt32 array that every shown call creates new with one
		/// zero element, and a text.
		/// </summary>
		public delegate void CommandReceiver(int CommandIndex, UInt32[] Commands, string Text);
		/// <summary>
		/// Set through InstallCallback. SetText and the drawing thread invoke it without a null
		/// check, so it must be installed before Command(DiagramMessageON) and before any path that
		/// reports text.
		/// </summary>
		public CommandReceiver CommandToMainForm;

		/// <summary>
		/// The one drawing thread, created in Command; it runs DiagramProcess_Func until the
		/// ShutDown or Failure state clears DiagramProcess_ON.
		/// </summary>
		Thread DiagramProcess;
		/// <summary>
		/// Guards the Graph objects (ranges, zoom and scroll offsets, autorange modes, pens) that
		/// UI handlers and the drawing thread share. A Mutex is re-entrant for the thread that owns
		/// it, so handlers that already hold it can call UpdateY1Scrollbar or UpdateY2Scrollbar,
		/// which take it again, and the counts still balance.
		/// </summary>
		private Mutex GraphModifierMutex;
		/// <summary>
		/// Guards the ring buffer arrays and DataAddress. AddData takes it while writing, and the
		/// drawing thread takes it while copying a frame, switching HoldOn or HoldOff, loading and
		/// saving.
		/// </summary>
		private Mutex BlockAdddata;
		/// <summary>
		/// DateTime ticks are 100 ns, so 10,000,000 ticks make one second and 10,000 make one
		/// millisecond; every time value in the buffer is in these ticks.
		/// </summary>
		private const Int64 CTicksto1Sec = 10000000;
        private const Int64 CTicksto1msec = 10000;
		/// <summary>
		/// Guards threshold, hysteresis and graph index of the peak detector while the thread
		/// counts peaks with them.
		/// </summary>
		private Mutex PeakDetector_ParameterAccess;
		/// <summary>
		/// Set to true by the thread itself when it starts and to false in ShutDown or Failure; the
		/// thread's main loop runs while it is true.
		/// </summary>
		private bool DiagramProcess_ON;
		/// <summary>
		/// Set by Command(DiagramMessageOFF). The thread checks it in Idle, in ProcessFrames, in
		/// the save-acknowledge wait and in the snapshot copy loop, and then switches to ShutDown.
		/// </summary>
		private bool DiagramProcess_askforOFF;
		/// <summary>
		/// Mailbox from the UI and the public methods to the thread. Writers overwrite it, and the
		/// thread reads it once per pass and resets it to none after acting, so only the latest
		/// unprocessed command survives.
		/// </summary>
		private DiagramCommand currentDiagramCommand;
		/// <summary>
		/// Current state of DiagramProcess_Func. InitDefaultSetup also reads it to decide whether
		/// the thread must be stopped before the buffers are reallocated.
		/// </summary>
		private DiagramStates currentDiagramState;
		/// <summary>
		/// States of the drawing thread. ProcessFrames is the steady state while data is shown;
		/// most other states run once and then return to ProcessFrames or Idle.
		/// </summary>
		private enum DiagramStates { Idle, Init, Stop, ProcessFrames, ProcessPeaksperseconds, UpdateTimeScrollbar, LoadSnapshotRequest, ExternViewerRequest, Update_Y_Scrollbars, LoadGraph, LoadGraphAbort, SaveGraph, SaveGraphReadyorAbort, ExportGraphtoClipboard, IdleforUserAcknowledgesSaveFileRequest, ShutDown, Failure};
		/// <summary>
		/// Commands the thread takes from currentDiagramCommand. Which ones are handled depends on
		/// the current state; a command the current state does not handle stays in the mailbox
		/// until it is overwritten.
		/// </summary>
		private enum DiagramCommand { none, Resize, ResetAntishutter, HoldOn, HoldOnStop, HoldOff, Zoomcommand, Scrollbarcommad, ArrowXScrollCommand_left, ArrowXScrollCommand_right, MouseClickCommand, MouseDoubleClickCommand, ShowTriggerlevelline, SaveGraphCommand, LoadGraphCommand, ExportDatatoClipboard, Peakspersecond_enabled, Peakspersecond_disabled , Start, StartwithPeakdetector, Stop};
		/// <summary>
		/// Options captured by Start and applied by the thread when it processes the Start command.
		/// </summary>
		private struct Startoptions
		{
			public bool PeakDetector;
			public bool Antishutter;
		}
		/// <summary>
		/// Written by Start on the UI side and read by the thread in the Idle and ProcessFrames
		/// handling of Start.
		/// </summary>
		private Startoptions startOptions;

		/// <summary>
		/// Message codes sent to the owner through CommandToMainForm. DiagramMessageON and
		/// DiagramMessageOFF are also the codes Command accepts, and the thread echoes them when it
		/// starts and ends.
		/// </summary>
		private const int MainMessageError = 10;
		private const int MainMessageRingbufferFull = 1000;
		private const int MainMessageWorkStarted = 1200;
		private const int MainMessageWorkFinished = 1300;
		private const int MainMessageLoadFinished = 1400;
		private const int DiagramMessageON = 10000;
		private const int DiagramMessageOFF = 10002;

		/// <summary>
		/// Maps each graph's EnumName to its index in currentDataGraph and in the DataCoordinate
		/// columns. SpecifyGraphProperties fills it; ModifyGraphProperties and
		/// ModifyTriggerAssignmentandLevel look names up in it.
		/// </summary>
		public Dictionary<string, int> currentGraphDictionary;
		/// <summary>
		/// Same mapping, restricted to graphs that were visible when they were specified.
		/// </summary>
		public Dictionary<string, int> currentGraphDictionaryEnabledGraphs;
		/// <summary>
		/// An array of instances of the <see cref="Graph"/> class.
		/// One object for every datasignal
        /// Index is the index from the <see cref="currentGraphDictionary"/>
		/// </summary>
		Graph[] currentDataGraph;
		/// <summary>
		/// Time axis: holds the frame limits in ticks, the zoom and scroll state, the hold position
		/// and the x projection.
		/// </summary>
		Graph currentTimeGraph;
		/// <summary>
		/// The two value axes, index 0 on the left and 1 on the right. Each data graph's Assignment
		/// picks one, and the axis collects the extremes of its visible graphs on every frame.
		/// </summary>
		Graph[] currentOrdinateGraph;
		/// <summary>
		/// Fixed pool of NumberofVideoSnaphots image slots. A slot with OverwriteRequest set is
		/// free for reuse; TimeStamp ties a slot to one buffer sample.
		/// </summary>
		Videosnapshot[] currentVideosnapshot;
		/// <summary>
		/// Off-screen bitmap the thread draws into. The Init state creates a new one each time the
		/// picture box size changes.
		/// </summary>
		Bitmap currentScreen;

		/// <summary>
		/// Plot area inside currentScreen. It leaves marginX on the left and right and marginY at
		/// the top and bottom for labels.
		/// </summary>
		Rectangle currentGraphDrawingArea;

		/// <summary>
		/// Ticks value subtracted from every timestamp. It is set when the buffer is built, by
		/// SetStartTime, or from a loaded file.
		/// </summary>
		Int64 StartTime;
		/// <summary>
		/// Absolute timecode relativ to <see cref="StartTime"/>
		/// </summary>
		Int64[] TimeCoordinate;
		/// <summary>
		/// Absolute timecode relativ to <see cref="StartTime"/>
		/// </summary>
		Int64[] auxTimeCoordinate;
		/// <summary>
		/// Ring buffer values in row-major order [slot, graph], so one row is NumberofGraphs
		/// consecutive doubles. Buffer.BlockCopy therefore moves a whole row with a byte offset of
		/// slot × NumberofGraphs × 8; with 3 graphs, slot 5 starts at byte 120.
		/// </summary>
		double[,] DataCoordinate;
        /// <summary>
        /// Snapshot name per slot, or null. A non-null entry marks a sample of the snapshot graph
        /// that has an image.
        /// </summary>
        string[] SnapshotIdentifiers;
		/// <summary>
		/// DataSize is the slot count in use. The _Temp values are sizes staged by InitDefaultSetup
		/// and applied by InitDefaultSetup_exec, which first raises the size to at least
		/// MinDataSizepermitted.
		/// </summary>
		int DataSize, DataSize_Temp;
		/// <summary>
		/// Next slot AddData writes. After the buffer has wrapped, this is also the slot of the
		/// oldest sample, which is how the thread finds the oldest entry.
		/// </summary>
		int DataAddress;
		/// <summary>
		/// Index of the graph that carries the snapshot icons and the trigger line.
		/// </summary>
		int SnapshotasignedtothisGraph;
		/// <summary>
		/// Smoothed interval between samples in milliseconds. AddData updates it and the thread
		/// passes it on to SampleTimeMessage.
		/// </summary>
		double currentSampleTime;
		/// <summary>
		/// Counts the frames handed to SetPictureBox; used to thin out the burst-value and
		/// sample-time callbacks.
		/// </summary>
		int countFrames;
		/// <summary>
		/// Relative time of the previous sample, or -1 after a reset, so that the next sample does
		/// not feed the average.
		/// </summary>
		Int64 Sample_PrevT;

		/// <summary>
		/// Number of signal columns. It is staged in NumberofGraphs_Temp like DataSize.
		/// </summary>
		int NumberofGraphs, NumberofGraphs_Temp;
		int NumberofOrdinateAxes;
		int NumberofVideoSnaphots;

		/// <summary>
		/// Screen resolution used to turn pixels into centimetres for the grid spacing; it falls
		/// back to 96 when it cannot be read.
		/// </summary>
		double dpi_X, dpi_Y;
		/// <summary>
		/// Last picture box size seen, so a Resize event posts a command only when the size really
		/// changed.
		/// </summary>
		int ResizePB_Width, ResizePB_Height;

		/// <summary>
		/// True while the display is frozen. While it is set, AddData stops updating
		/// TimeCoordinate.
		/// </summary>
		volatile bool HoldOn;
		/// <summary>
		/// Written by the X scrollbar handler and read by the thread when it handles
		/// Scrollbarcommad.
		/// </summary>
		volatile int currentXScollbarposition;
		/// <summary>
		/// Pending X zoom kind: 1 zooms in, 2 zooms out, 3 shows the full range. The thread reads
		/// it when it handles a zoom request.
		/// </summary>
		volatile int XZoomcommand;
		/// <summary>
		/// Last click position in picture box pixels, read by the thread together with the click
		/// commands.
		/// </summary>
		Point currentMouseClickPoint;
		/// <summary>
		/// Requested state of the trigger line; the thread copies it when it handles
		/// ShowTriggerlevelline.
		/// </summary>
		public bool ShowTriggerLevel;

		/// <summary>
		/// Save and load parameters staged by SaveDataRequest and LoadDataRequest for the thread.
		/// </summary>
		string Graph_PathFilename;
		short Graph_TemprangeDecimal;
		DateTime Graph_StartDateTime;
		string Graph_header;
		/// <summary>
		/// While true, AddData discards every call. Start and SetStartTime clear it; Stop,
		/// InitDefaultSetup, loading, and a full buffer with StopRequestafterBufferfull set it.
		/// </summary>
		bool RingbufferLocked;
	   /// <summary>
	   /// Default LargeChange of the Y scrollbars. The same value is also the 100 ms pause in
	   /// InitDefaultSetup and Stop.
	   /// </summary>
	   private const int ScrollbarMaxStepsize = 100;
		/// <summary>
		/// Fallback pen colours for loaded files whose colour list is missing or the wrong length.
		/// A colour is picked as index modulo the 25 entries, so the graph at index 25 reuses the
		/// first colour.
		/// </summary>
		Color[] Defaultcolorset = new Color[]{
									Color.Red,
									Color.Blue,
									Color.Orange,
									Color.DarkViolet,
									Color.Black,
									Color.LightCoral,
									Color.Green,
									Color.Brown,
									Color.DarkKhaki,
									Color.DarkOrchid,
									Color.DarkGray,
									Color.DarkCyan,
									Color.Violet,
									Color.Olive,
									Color.DarkTurquoise,
									Color.Indigo,
									Color.LightSeaGreen,
									Color.Red,
									Color.Black,
									Color.Green,
									Color.Gray,
									Color.LightCoral,
									Color.LightSteelBlue,
									Color.LightGray,
									Color.LightPink
									};

		/// <summary>
		/// True after a file was loaded, until Start. It makes full-scale Y fall back to global
		/// range and takes snapshot images from the file's folder.
		/// </summary>
		public bool OfflineDataisShown;

		/// <summary>
		/// X scale in seconds per centimetre passed to InitDefaultSetup. It becomes the time axis
		/// default and its initial zoom.
		/// </summary>
		double preset_div_sec_per_cm_X;
		double[] preset_Y_ZoomOffset;
        /// <summary>
        /// Smallest ring buffer accepted. A request for 1000 slots, as the constructor makes,
        /// becomes 4000.
        /// </summary>
        const Int32 MinDataSizepermitted = 4000;

		/// <summary>
		/// Set by AddData when the buffer filled and the stop option fired; the thread reports it
		/// once as MainMessageRingbufferFull.
		/// </summary>
		bool RingBufferFullMessage;
		/// <summary>
		/// One-shot option: when the write position wraps for the first time, the buffer is locked
		/// and the display held.
		/// </summary>
		bool StopRequestafterBufferfull;
		/// <summary>
		/// Counts samples dropped by the first AddData overload.
		/// </summary>
		int Discardcount;
		StringBuilder clippboardString;
		/// <summary>
		/// Unit suffix shown on the elapsed-time line of the info box.
		/// </summary>
		string loc_seconds_string;
		/// <summary>
		/// Signal index, threshold, hysteresis and line flag of the peak detector, all set by
		/// PeakDetector.
		/// </summary>
		int PeakDetector_graphindex;
		double PeakDetector_threshold;
		double PeakDetector_hysteresis;
		bool PeakDetector_showTriggerline;
		/// <summary>
		/// Length in seconds of the last window the peak counter evaluated.
		/// </summary>
		double Checkdelta_t;
		/// <summary>
		/// Request from ResetAntishutter; the thread consumes it only when antishutter was not
		/// enabled by default at Start.
		/// </summary>
		volatile bool resetAntishutter;

		public bool Apply_antistutter;

		/// <summary>
		/// Sets defaults and builds a one-graph buffer through InitDefaultSetup. The state is Idle
		/// at this point, so the buffer is allocated at once; 1000 is below MinDataSizepermitted,
		/// so it gets 4000 slots. The buffer stays locked until Start or SetStartTime.
		/// </summary>
		public FastDiagramControl()
		{
			// Initializes the generated Components.
            InitializeComponent();
        
			Apply_antistutter = false;
			DiagramProcess_ON = false;
			DiagramProcess_askforOFF = false;
            currentDiagramCommand = DiagramCommand.none;
            currentDiagramState = DiagramStates.Idle;
            preset_div_sec_per_cm_X = 1;
		    preset_Y_ZoomOffset = new double[2];
		    preset_Y_ZoomOffset[0] = 1;
		    preset_Y_ZoomOffset[1] = 1;
			InitDefaultSetup(1, 1000, false, preset_div_sec_per_cm_X ,  preset_Y_ZoomOffset, null );
			
			// The click handlers are attached here. They only record the point and post a command;
			// the thread decides what the click hits.
			pictureBox1.MouseDoubleClick += new MouseEventHandler( pictureBox_MouseDoubleClick );
			pictureBox1.MouseClick += new MouseEventHandler( pictureBox_MouseClick );
			
			HoldOn = false;
			// Initial thumb position; the thread reads it only after a scroll event.
			currentXScollbarposition = scrollBarX.Value;
			XZoomcommand = 0;
			Sample_PrevT = -1;
			currentMouseClickPoint = new Point();
			// A nominal 10 ms until AddData has measured real intervals.
			currentSampleTime = 0.01; // nominal sampletime;
			countFrames = 0;

			// CreateGraphics gives this control's DPI; if that fails, 96 is kept.
			Graphics graphicdpihelp = CreateGraphics();
		 try
			{
			 dpi_X = graphicdpihelp.DpiX;
			 dpi_Y = graphicdpihelp.DpiY;
			 
			}
			catch
			{
			 dpi_X = 96.0;
			 dpi_Y = 96.0;
			}
			finally
			{
			 graphicdpihelp.Dispose();
			}
		
		 // Remember the initial size, so a Resize event with the same size posts nothing.
		 ResizePB_Width = pictureBox1.Width;
		 ResizePB_Height = pictureBox1.Height;
		 
		 BlockAdddata = new Mutex();
			GraphModifierMutex = new Mutex();
			ShowTriggerLevel = false;
			
			Graph_header = "";
			Graph_PathFilename = "";
			// The buffer stays closed to AddData until Start or SetStartTime opens it.
			RingbufferLocked = true;
			RingBufferFullMessage = false;
			StopRequestafterBufferfull = false;
			OfflineDataisShown = false;
            Discardcount = 0;
			// The local-range buttons of both axes start out marked as the selected mode.
			toolStripButton_Y2local.Font = new Font(this.Font, FontStyle.Bold);
			toolStripButton_Y2local.BackColor = Color.LightGreen;
			toolStripButtonLocal.Font = new Font(this.Font, FontStyle.Bold);
			toolStripButtonLocal.BackColor = Color.LightGreen;
		 PeakDetector_ParameterAccess = new Mutex();
		 PeakDetector_graphindex = 0;
		 PeakDetector_threshold = 0.0;
		 PeakDetector_hysteresis = 0.0;
		 resetAntishutter = false;
		 startOptions = new Startoptions();
		 startOptions.PeakDetector = false;
		 startOptions.Antishutter = false;
         loc_seconds_string = "s";
		}
		
		/// <summary>
		/// Re-reads the DPI, then posts Resize only on a real size change; the thread then rebuilds
		/// its bitmap and grid in the Init state.
		/// </summary>
		private void pictureBox1_Resize(object sender, EventArgs e)
		{
		 Graphics graphicdpihelp = CreateGraphics();
		 try
			{
			 dpi_X = graphicdpihelp.DpiX;
			 dpi_Y = graphicdpihelp.DpiY;
			 
			}
			catch
			{
			 dpi_X = 96;
			 dpi_Y = 96;
			}
			finally
			{
			 graphicdpihelp.Dispose();
			}
		 
			// An unchanged size posts nothing, so repeated layout events do not restart Init.
			if(ResizePB_Width != pictureBox1.Width || ResizePB_Height != pictureBox1.Height)
			{
				ResizePB_Width = pictureBox1.Width;
				ResizePB_Height = pictureBox1.Height;
				currentDiagramCommand = DiagramCommand.Resize;
			}
		}

		/// <summary>
		/// Record where the user clicked; the thread drops points outside the plot area.
		/// </summary>
		private void pictureBox_MouseClick(object sender, MouseEventArgs e)
		{
			currentMouseClickPoint = new Point(e.X,e.Y);
			currentDiagramCommand =  DiagramCommand.MouseClickCommand;
		}

		private void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			currentMouseClickPoint = new Point(e.X,e.Y);
			currentDiagramCommand =  DiagramCommand.MouseDoubleClickCommand;
		}

		/// <summary>
		/// The arrow keys nudge the X view by one fiftieth of the frame span per press, through the
		/// thread's fine-tuning offset.
		/// </summary>
		public void scrollBarX_keyPress(object o, KeyEventArgs e)
		{
			if(e.KeyData == Keys.Left)
			{
			 currentDiagramCommand =  DiagramCommand.ArrowXScrollCommand_left;
			}
			if(e.KeyData == Keys.Right)
			{
			 currentDiagramCommand =  DiagramCommand.ArrowXScrollCommand_right;
			}
		}
		
		delegate void UpdateXScrollbarConsumer(int LargeChange, int currentPosition);
		/// <summary>
		/// Marshals itself to the UI thread when called from the drawing thread.
		/// </summary>
		private void UpdateXScrollbar(int LargeChange,int currentPosition)
		{
		 if (this.scrollBarX.InvokeRequired)
			{
				scrollBarX.Invoke(new UpdateXScrollbarConsumer(UpdateXScrollbar), LargeChange, currentPosition);
				return;
			}

			// A LargeChange of 0 or less leaves the paging step unchanged.
			if(LargeChange > 0)
			{
		   scrollBarX.LargeChange = LargeChange;
			}
			
			
			// A position inside [Minimum, Maximum) is applied. -2 jumps to Maximum, so the view
			// follows the newest data; -1 is outside the range and leaves the thumb where it is.
			if(currentPosition >= scrollBarX.Minimum && currentPosition < scrollBarX.Maximum)
			{
			 scrollBarX.Value = currentPosition;
			}

			if(currentPosition == -2)
			{
				scrollBarX.Value = scrollBarX.Maximum ;
			}
			
			this.scrollBarX.Update();
		}
		
		/// <summary>
		/// Passes the thumb position to the thread; any value below 1 is raised to 1.
		/// </summary>
		private void scrollBarX_Scroll(object sender, ScrollEventArgs e)
		{

			currentXScollbarposition = scrollBarX.Value;
		 	
		 	if(currentXScollbarposition < 1)
		 	{
		  currentXScollbarposition = 1;
		 	}

		 currentDiagramCommand =  DiagramCommand.Scrollbarcommad;
		}
		
		/// <summary>
		/// XZoomcommand is set before the command, so the thread already sees the kind when it
		/// handles Zoomcommand.
		/// </summary>
		private void toolStripButtonXZoomIn_Click(object sender, EventArgs e)
		{
			XZoomcommand = 1;
			currentDiagramCommand =  DiagramCommand.Zoomcommand;
		}
		private void toolStripButtonXZoomOut_Click(object sender, EventArgs e)
		{
			XZoomcommand = 2;
			currentDiagramCommand =  DiagramCommand.Zoomcommand;
		}
		private void toolStripButtonXZoomFull_Click(object sender, EventArgs e)
		{
			XZoomcommand = 3;
			currentDiagramCommand =  DiagramCommand.Zoomcommand;
		}
		/// <summary>
		/// With CheckOnClick, Checked has already toggled when this runs, so Checked means the user
		/// asked to hold. The button text then shows the opposite action: C to continue, H to hold.
		/// </summary>
		private void toolStripButtonHoldContinue_Click(object sender, EventArgs e)
		{
			// Clicks are ignored while the buffer is locked, for example after Stop or during a
			// load.
			if ( this.RingbufferLocked )
			{
				return;
			}
			
		if (this.toolStripButtonHoldContinue.Checked)
		{
				currentDiagramCommand = DiagramCommand.HoldOn;
				this.toolStripButtonHoldContinue.Text = "C";
		}
			else
		{
				currentDiagramCommand = DiagramCommand.HoldOff;
				this.toolStripButtonHoldContinue.Text = "H";
		}
		}

		/// <summary>
		/// Resets font and colour of every Y1 zoom and range button except the sender, so only the
		/// clicked range button stays marked.
		/// </summary>
		void UnchecktoolStripY1Buttons(object sender)
		{
			foreach(ToolStripButton button in toolStripY1Zoom.Items.OfType<ToolStripButton>())
			{
				if(button != sender)
				{
				 button.Font = new Font(this.Font, FontStyle.Regular);
				 button.BackColor = SystemColors.Control;
				}
			}
			
			foreach(ToolStripButton button in toolStripY1Range.Items.OfType<ToolStripButton>())
			{
				if(button != sender)
				{
				 button.Font = new Font(this.Font, FontStyle.Regular);
				 button.BackColor = SystemColors.Control; 
				}
			}
		}
		/// <summary>
		/// Y1 zoom in: narrows the axis by 10 % of the currently shown span on each side, through
		/// ZoomOffset. In none mode the thread shows default_min - 0.1·span - ZoomOffset up to
		/// default_max + 0.1·span + ZoomOffset. For defaults 0..100 (shown -10..110, span 120), one
		/// click sets ZoomOffset to -12 and shows 2..98.
		/// </summary>
		private void toolStripButton_Y1ZoomIn_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY1Buttons(sender);
			
			GraphModifierMutex.WaitOne();
			double ordinate_Span = (currentOrdinateGraph[0].PeakAmp_max - currentOrdinateGraph[0].PeakAmp_min)*0.1;
			currentOrdinateGraph[0].ZoomOffset -= ordinate_Span;
			// Zooming stops automatic ranging. The range in use (global extremes or hardware
			// limits) becomes the fixed default so the view does not jump; a local axis keeps the
			// defaults it has been updating every frame.
			switch(currentOrdinateGraph[0].currentAutorangeMode)
			{
				case Graph.AutorangeMode.global:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					currentOrdinateGraph[0].PeakAmp_min_default = currentOrdinateGraph[0].PeakAmp_min_Global;
					currentOrdinateGraph[0].PeakAmp_max_default = currentOrdinateGraph[0].PeakAmp_max_Global;
					break;
				case Graph.AutorangeMode.full:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					currentOrdinateGraph[0].PeakAmp_min_default = currentOrdinateGraph[0].PeakAmp_min_Hardware;
					currentOrdinateGraph[0].PeakAmp_max_default = currentOrdinateGraph[0].PeakAmp_max_Hardware;
					break;
				case Graph.AutorangeMode.local:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					break;
			}
			
			UpdateY1Scrollbar();
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Y1 zoom out widens each side by 10 % of the shown span. From 2..98 (span 96), ZoomOffset
		/// goes from -12 to -2.4 and the axis shows -7.6..107.6.
		/// </summary>
		private void toolStripButton_Y1ZoomOut_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}
				
			UnchecktoolStripY1Buttons(sender);

			GraphModifierMutex.WaitOne();
			double ordinate_Span = (currentOrdinateGraph[0].PeakAmp_max - currentOrdinateGraph[0].PeakAmp_min)*0.1;
			currentOrdinateGraph[0].ZoomOffset += ordinate_Span;
			switch(currentOrdinateGraph[0].currentAutorangeMode)
			{
				case Graph.AutorangeMode.global:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					currentOrdinateGraph[0].PeakAmp_min_default = currentOrdinateGraph[0].PeakAmp_min_Global;
					currentOrdinateGraph[0].PeakAmp_max_default = currentOrdinateGraph[0].PeakAmp_max_Global;
					break;
				case Graph.AutorangeMode.full:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					currentOrdinateGraph[0].PeakAmp_min_default = currentOrdinateGraph[0].PeakAmp_min_Hardware;
					currentOrdinateGraph[0].PeakAmp_max_default = currentOrdinateGraph[0].PeakAmp_max_Hardware;
					break;
				case Graph.AutorangeMode.local:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					break;
			}
			
			UpdateY1Scrollbar();
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Y1 scroll: turns the thumb into ScrollbarOffset, which the thread adds to both ends of
		/// the range.
		/// </summary>
		private void vScrollBarY1_Scroll(object sender, ScrollEventArgs e)
		{
		 	if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}
			
			// The sender here is the scrollbar, which matches none of the buttons, so all zoom and
			// range buttons are shown unselected.
			UnchecktoolStripY1Buttons(sender);
			
			GraphModifierMutex.WaitOne();
			
			// The scale is inverted so the top is 1, the middle (Value 500) is 0.5 and the bottom
			// is 0. The offset is span·position - span/2; for a span of 100 and Value 250 that is
			// +25.
			double relative_Postition = ((double)(vScrollBarY1.Maximum - vScrollBarY1.Value))/((double)vScrollBarY1.Maximum);
			double GraphAmp_Span_max = currentOrdinateGraph[0].PeakAmp_max_default-currentOrdinateGraph[0].PeakAmp_min_default;
			double GraphAmp_Span = currentOrdinateGraph[0].PeakAmp_max-currentOrdinateGraph[0].PeakAmp_min;
			// ratio compares the default span with the span shown. fineness = ratio·10, clamped to
			// 10..1000, and LargeChange = 1000 / fineness. A view zoomed to a quarter of the
			// default (ratio 4) pages by 25; an unzoomed one pages by 100.
			double ratio = GraphAmp_Span_max/GraphAmp_Span;
			int fineness = (int)(ratio*10.0);
			if(fineness < 10)
			{
			 fineness = 10;
			}
			if(fineness > 1000)
			{
			 fineness = 1000;
			}
			int LargeChange = vScrollBarY1.Maximum/fineness;
			vScrollBarY1.LargeChange = LargeChange;
			// When zoomed in, the thumb covers the whole default span; when the shown span is
			// wider than the default, it covers the shown span.
			if(ratio >= 1.0)
			{
				double YOffset = currentOrdinateGraph[0].PeakAmp_min + GraphAmp_Span_max * relative_Postition - GraphAmp_Span_max/2.0;

				currentOrdinateGraph[0].ScrollbarOffset = YOffset - currentOrdinateGraph[0].PeakAmp_min ;
			}
			else
			{
                double YOffset = currentOrdinateGraph[0].PeakAmp_min + GraphAmp_Span * relative_Postition  - GraphAmp_Span/2.0;
				currentOrdinateGraph[0].ScrollbarOffset =  YOffset - currentOrdinateGraph[0].PeakAmp_min ;
			}
			
			switch(currentOrdinateGraph[0].currentAutorangeMode)
			{
				case Graph.AutorangeMode.global:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					currentOrdinateGraph[0].PeakAmp_min_default = currentOrdinateGraph[0].PeakAmp_min_Global;
					currentOrdinateGraph[0].PeakAmp_max_default = currentOrdinateGraph[0].PeakAmp_max_Global;
					break;
				case Graph.AutorangeMode.full:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					currentOrdinateGraph[0].PeakAmp_min_default = currentOrdinateGraph[0].PeakAmp_min_Hardware;
					currentOrdinateGraph[0].PeakAmp_max_default = currentOrdinateGraph[0].PeakAmp_max_Hardware;
					break;
				case Graph.AutorangeMode.local:
					currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.none;
					break;
			}
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Recomputes the Y1 paging step after a zoom with the same formula as vScrollBarY1_Scroll.
		/// It does nothing while the axis is hidden.
		/// </summary>
		void UpdateY1Scrollbar()
		{
			if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}
			
			GraphModifierMutex.WaitOne();
			double GraphAmp_Span_max = currentOrdinateGraph[0].PeakAmp_max_default-currentOrdinateGraph[0].PeakAmp_min_default;
			double GraphAmp_Span = currentOrdinateGraph[0].PeakAmp_max-currentOrdinateGraph[0].PeakAmp_min;
			double ratio = (GraphAmp_Span_max/GraphAmp_Span);
			int fineness = (int)(ratio*10.0);
			if(fineness < 10)
			{
			 fineness = 10;
			}
			if(fineness > 1000)
			{
			 fineness = 1000;
			}

			int LargeChange = vScrollBarY1.Maximum/fineness;

			vScrollBarY1.LargeChange = LargeChange;
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Full scale uses the hardware limits of the graphs on the axis. Loaded graphs are
		/// specified with hardware limits of 0 and 0, so for loaded data it switches to global
		/// instead.
		/// </summary>
		private void toolStripButton_Y1ZoomFull_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}

			UnchecktoolStripY1Buttons(sender);
			// The sender is a toolStripButton 
			((ToolStripButton)sender).Font = new Font(this.Font, FontStyle.Bold);
			((ToolStripButton)sender).BackColor = Color.LightGreen;
			// The global handler is reused with the same sender, so the clicked button stays
			// marked.
			if(OfflineDataisShown)
			{
			 toolStripButton_Y1global_Click( sender,  e);
			 return;
			}

			GraphModifierMutex.WaitOne();
			
			currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.full;
			currentOrdinateGraph[0].ZoomOffset = 0;
			currentOrdinateGraph[0].ScrollbarOffset = 0;
			vScrollBarY1.Value = 500;
			vScrollBarY1.LargeChange = ScrollbarMaxStepsize;
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Global: the axis range follows the extremes of all frames since the axis' global values
		/// were last reset. Zoom and scroll are reset, and the thumb is centred at 500, which is
		/// offset 0.
		/// </summary>
		private void toolStripButton_Y1global_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY1Buttons(sender);
			// The sender is a toolStripButton 
			((ToolStripButton)sender).Font = new Font(this.Font, FontStyle.Bold);
			((ToolStripButton)sender).BackColor = Color.LightGreen;
	
			GraphModifierMutex.WaitOne();
			
			currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.global;
			currentOrdinateGraph[0].ZoomOffset = 0;
			currentOrdinateGraph[0].ScrollbarOffset = 0;
			vScrollBarY1.Value = 500;
			vScrollBarY1.LargeChange = ScrollbarMaxStepsize;
			GraphModifierMutex.ReleaseMutex();
		}


		/// <summary>
		/// Local: the axis range follows the extremes of the samples in the current frame. Zoom and
		/// scroll are reset as for the global range.
		/// </summary>
		private void toolStripButton_Y1local_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[0].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY1Buttons(sender);
			// The sender is a toolStripButton 
			((ToolStripButton)sender).Font = new Font(this.Font, FontStyle.Bold);
			((ToolStripButton)sender).BackColor = Color.LightGreen;
	
			GraphModifierMutex.WaitOne();

			currentOrdinateGraph[0].currentAutorangeMode = Graph.AutorangeMode.local;
			currentOrdinateGraph[0].ZoomOffset = 0;
			currentOrdinateGraph[0].ScrollbarOffset = 0;
			vScrollBarY1.Value = 500;
			vScrollBarY1.LargeChange = ScrollbarMaxStepsize;
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Counterpart of UnchecktoolStripY1Buttons for the right axis' buttons.
		/// </summary>
		void UnchecktoolStripY2Buttons(object sender)
		{
			foreach(ToolStripButton button in toolStripY2Zoom.Items.OfType<ToolStripButton>())
			{
				if(button != sender)
				{
				 button.Font = new Font(this.Font, FontStyle.Regular);
				 button.BackColor = SystemColors.Control;
				}
			}
			
			foreach(ToolStripButton button in toolStripY2Range.Items.OfType<ToolStripButton>())
			{
				if(button != sender)
				{
				 button.Font = new Font(this.Font, FontStyle.Regular);
				 button.BackColor = SystemColors.Control; 
				}
			}
		}
		/// <summary>
		/// Y2 zoom in, with the same offset arithmetic as on Y1. A local axis stays in local mode,
		/// where the thread applies ZoomOffset and ScrollbarOffset on top of the frame extremes.
		/// </summary>
		private void toolStripButton_Y2ZoomIn_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY2Buttons(sender);
			
			GraphModifierMutex.WaitOne();
			double ordinate_Span;

			ordinate_Span = (currentOrdinateGraph[1].PeakAmp_max - currentOrdinateGraph[1].PeakAmp_min)*0.1;
			currentOrdinateGraph[1].ZoomOffset -= ordinate_Span;
			if(currentOrdinateGraph[1].currentAutorangeMode == Graph.AutorangeMode.global)
			{
				currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.none;
				currentOrdinateGraph[1].PeakAmp_min_default = currentOrdinateGraph[1].PeakAmp_min_Global;
				currentOrdinateGraph[1].PeakAmp_max_default = currentOrdinateGraph[1].PeakAmp_max_Global;
			}
			if(currentOrdinateGraph[1].currentAutorangeMode == Graph.AutorangeMode.full)
			{
				currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.none;
				currentOrdinateGraph[1].PeakAmp_min_default = currentOrdinateGraph[1].PeakAmp_min_Hardware;
				currentOrdinateGraph[1].PeakAmp_max_default = currentOrdinateGraph[1].PeakAmp_max_Hardware;
			}
			UpdateY2Scrollbar();
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Y2 zoom out; like zoom in, it freezes a global or full range as the new default.
		/// </summary>
		private void toolStripButton_Y2ZoomOut_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY2Buttons(sender);
				
			GraphModifierMutex.WaitOne();
			double ordinate_Span;
			ordinate_Span = (currentOrdinateGraph[1].PeakAmp_max - currentOrdinateGraph[1].PeakAmp_min)*0.1;
			currentOrdinateGraph[1].ZoomOffset += ordinate_Span;
			if(currentOrdinateGraph[1].currentAutorangeMode == Graph.AutorangeMode.global)
			{
				currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.none;
				currentOrdinateGraph[1].PeakAmp_min_default = currentOrdinateGraph[1].PeakAmp_min_Global;
				currentOrdinateGraph[1].PeakAmp_max_default = currentOrdinateGraph[1].PeakAmp_max_Global;
			}
			if(currentOrdinateGraph[1].currentAutorangeMode == Graph.AutorangeMode.full)
			{
				currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.none;
				currentOrdinateGraph[1].PeakAmp_min_default = currentOrdinateGraph[1].PeakAmp_min_Hardware;
				currentOrdinateGraph[1].PeakAmp_max_default = currentOrdinateGraph[1].PeakAmp_max_Hardware;
			}
			UpdateY2Scrollbar();
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Y2 scroll, with the same position mapping and paging rule as vScrollBarY1_Scroll.
		/// </summary>
		private void vScrollBarY2_Scroll(object sender, ScrollEventArgs e)
		{
		 	if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY2Buttons(sender);
			
			GraphModifierMutex.WaitOne();
			
			double relative_Postition = ((double)(vScrollBarY2.Maximum - vScrollBarY2.Value))/((double)vScrollBarY2.Maximum);
			double GraphAmp_Span_max = currentOrdinateGraph[1].PeakAmp_max_default-currentOrdinateGraph[1].PeakAmp_min_default;
			double GraphAmp_Span = currentOrdinateGraph[1].PeakAmp_max-currentOrdinateGraph[1].PeakAmp_min;
			double ratio = (GraphAmp_Span_max/GraphAmp_Span);
			int fineness = (int)(ratio*10.0);
			if(fineness < 10)
			{
			 fineness = 10;
			}
			if(fineness > 1000)
			{
			 fineness = 1000;
			}
			int LargeChange = vScrollBarY2.Maximum/fineness;
			vScrollBarY2.LargeChange = LargeChange;
			if(ratio >= 1.0)
			{
                double YOffset = currentOrdinateGraph[1].PeakAmp_min + GraphAmp_Span_max * relative_Postition  - GraphAmp_Span_max/2.0;
				currentOrdinateGraph[1].ScrollbarOffset =  YOffset - currentOrdinateGraph[1].PeakAmp_min;
			}
			else
			{
                double YOffset = currentOrdinateGraph[1].PeakAmp_min + GraphAmp_Span * relative_Postition - GraphAmp_Span/2.0;
				currentOrdinateGraph[1].ScrollbarOffset =  YOffset - currentOrdinateGraph[1].PeakAmp_min;
			}
			
			
			if(currentOrdinateGraph[1].currentAutorangeMode == Graph.AutorangeMode.global)
			{
				currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.none;
				currentOrdinateGraph[1].PeakAmp_min_default = currentOrdinateGraph[1].PeakAmp_min_Global;
				currentOrdinateGraph[1].PeakAmp_max_default = currentOrdinateGraph[1].PeakAmp_max_Global;
			}
			if(currentOrdinateGraph[1].currentAutorangeMode == Graph.AutorangeMode.full)
			{
				currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.none;
				currentOrdinateGraph[1].PeakAmp_min_default = currentOrdinateGraph[1].PeakAmp_min_Hardware;
				currentOrdinateGraph[1].PeakAmp_max_default = currentOrdinateGraph[1].PeakAmp_max_Hardware;
			}
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Paging step for axis 1, with the same formula as UpdateY1Scrollbar.
		/// </summary>
		void UpdateY2Scrollbar()
		{
			if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}
			
			GraphModifierMutex.WaitOne();
			
			double GraphAmp_Span_max = currentOrdinateGraph[1].PeakAmp_max_default-currentOrdinateGraph[1].PeakAmp_min_default;
			double GraphAmp_Span = currentOrdinateGraph[1].PeakAmp_max-currentOrdinateGraph[1].PeakAmp_min;
			double ratio = (GraphAmp_Span_max/GraphAmp_Span);
			int fineness = (int)(ratio*10.0);
			if(fineness < 10)
			{
			 fineness = 10;
			}
			if(fineness > 1000)
			{
			 fineness = 1000;
			}
			int LargeChange = vScrollBarY2.Maximum/fineness;
			vScrollBarY2.LargeChange = LargeChange;
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Full scale for axis 1; loaded data uses the global range for the same reason as on axis
		/// 0.
		/// </summary>
		private void toolStripButton_Y2ZoomFull_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}

			UnchecktoolStripY2Buttons(sender);
			// The sender is a toolStripButton 
			((ToolStripButton)sender).Font = new Font(this.Font, FontStyle.Bold);
			((ToolStripButton)sender).BackColor = Color.LightGreen;
			if(OfflineDataisShown)
			{
			 toolStripButton_Y2global_Click( sender,  e);
			 return;
			}

			GraphModifierMutex.WaitOne();
			
			currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.full;
			currentOrdinateGraph[1].ZoomOffset = 0;
			currentOrdinateGraph[1].ScrollbarOffset = 0;
			vScrollBarY2.Value = 500;
			vScrollBarY2.LargeChange = ScrollbarMaxStepsize;

			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Global range for axis 1.
		/// </summary>
		private void toolStripButton_Y2global_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY2Buttons(sender);
			// The sender is a toolStripButton 
			((ToolStripButton)sender).Font = new Font(this.Font, FontStyle.Bold);
			((ToolStripButton)sender).BackColor = Color.LightGreen;
	
			GraphModifierMutex.WaitOne();
			
			currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.global;
			currentOrdinateGraph[1].ZoomOffset = 0;
			currentOrdinateGraph[1].ScrollbarOffset = 0;
			vScrollBarY2.Value = 500;
			vScrollBarY2.LargeChange = ScrollbarMaxStepsize;

			GraphModifierMutex.ReleaseMutex();
		}


		/// <summary>
		/// Local range for axis 1.
		/// </summary>
		private void toolStripButton_Y2local_Click(object sender, EventArgs e)
		{
			if((currentOrdinateGraph[1].Visible) == false)
			{
				return;
			}
			
			UnchecktoolStripY2Buttons(sender);
			// The sender is a toolStripButton 
			((ToolStripButton)sender).Font = new Font(this.Font, FontStyle.Bold);
			((ToolStripButton)sender).BackColor = Color.LightGreen;
	
			GraphModifierMutex.WaitOne();

			currentOrdinateGraph[1].currentAutorangeMode = Graph.AutorangeMode.local;
			currentOrdinateGraph[1].ZoomOffset = 0;
			currentOrdinateGraph[1].ScrollbarOffset = 0;
			vScrollBarY2.Value = 500;
			vScrollBarY2.LargeChange = ScrollbarMaxStepsize;

			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// on First Call do not nedd to stopthe process as ist not already running.
		/// </summary>
		public void InitDefaultSetup(
		                             int numberofGraphs, int dataSize, 
		                             bool loc_SafeFileRequestafterBufferfull, 
		                             double loc_div_sec_per_cm_X, double []loc_Y_ZoomOffset, 
		                             DelegateStopACKexecute locDelegateStopACKexecute
		                            )
		{
			// Stages the new sizes and locks the buffer. After the lock, new AddData calls return
			// at once; the 100 ms pause (ScrollbarMaxStepsize) gives a call that had already
			// passed the check time to finish.
			this.StopRequestafterBufferfull = loc_SafeFileRequestafterBufferfull;
		 	 DataSize_Temp = dataSize;
		 	 NumberofGraphs_Temp = numberofGraphs;
		 	 this.preset_div_sec_per_cm_X = loc_div_sec_per_cm_X;
		 	 this.preset_Y_ZoomOffset = new double[2];
		  this.RingbufferLocked = true;
		  Thread.Sleep(ScrollbarMaxStepsize);
		 // While the thread is in any state other than Idle or LoadGraphAbort it is using the
		 // buffers, so reallocation is deferred. The thread is sent Stop, and in its Stop state
		 // SendStopACK runs the stored callback on the UI thread, which reallocates and then calls
		 // the caller's callback. The loader calls this method while in LoadGraphAbort, which is
		 // why that state reallocates at once.
		 if((currentDiagramState != DiagramStates.Idle) && 
		    (currentDiagramState != DiagramStates.LoadGraphAbort)
		   )
		 {
		  currentDiagramCommand = DiagramCommand.Stop;
		  currentDelegateStopACKexecute = new DelegateStopACKexecute(() =>
		                 {
		                 InitDefaultSetup_exec();
		                 if(locDelegateStopACKexecute != null)
		                 {
		                  locDelegateStopACKexecute();
		                 }
		                 });
		  return;
		 }
		 // Direct path: allocate now and call the caller back synchronously.
		 InitDefaultSetup_exec();
				if(locDelegateStopACKexecute != null)
				{
				 locDelegateStopACKexecute();
				}
		}
		
		/// <summary>
		/// Callback run after a deferred re-initialization.
		/// </summary>
		public delegate void DelegateStopACKexecute();
		/// <summary>
		/// Holds the pending deferred re-initialization; SendStopACK runs it once and clears it.
		/// </summary>
		public DelegateStopACKexecute currentDelegateStopACKexecute;
		/// <summary>
		/// Allocates the ring buffer and the Graph objects for the staged sizes and resets
		/// StartTime to now. Both dictionaries are recreated, so SpecifyGraphProperties must be
		/// called again for every graph afterwards.
		/// </summary>
		public void InitDefaultSetup_exec()
		{
		  // A size below 4000 is raised to 4000.
		  if(DataSize_Temp < MinDataSizepermitted)
		  {
		   DataSize_Temp = MinDataSizepermitted;
		  }
		 DataSize = DataSize_Temp;
		 NumberofGraphs = NumberofGraphs_Temp;
			DataAddress = 0;
			NumberofOrdinateAxes = 2;
			NumberofVideoSnaphots = 100;
			SnapshotasignedtothisGraph = 0;
           // If allocation throws, the failure is reported through SetText before a second
           // allocation.
           try
            {
                SnapshotIdentifiers = new string[DataSize];
                TimeCoordinate = new Int64[DataSize];
                auxTimeCoordinate = new Int64[DataSize];
                DataCoordinate = new double[DataSize, NumberofGraphs];
            }
            catch (System.Exception)
            {
                SetText("UserRequested DataSize is tro large");
                DataSize = int.MaxValue - 100;
                SnapshotIdentifiers = new string[DataSize];
                TimeCoordinate = new Int64[DataSize];
                auxTimeCoordinate = new Int64[DataSize];
                DataCoordinate = new double[DataSize, NumberofGraphs];
            }

			// -1 marks a slot that was never written; the frame searches stop there and treat slot
			// 0 as the oldest sample until the buffer wraps.
			for(int counter = 0;counter < DataSize;counter++)
			{
				TimeCoordinate[counter] = -1;
				auxTimeCoordinate[counter] = -1;
			}
			
			Sample_PrevT = -1;
			StartTime = System.DateTime.Now.Ticks;

			// Each graph starts with °C as unit, one unit per division and the control's font;
			// SpecifyGraphProperties sets the real values.
			currentDataGraph = new Graph[NumberofGraphs];
            for (int counter = 0; counter < NumberofGraphs; counter++)
            {
				currentDataGraph[counter] = new Graph();
				currentDataGraph[counter].NumberFont = this.Font;
				currentDataGraph[counter].UnitFont = new Font(this.Font.Name, this.Font.Size*1.5f, FontStyle.Regular);
				currentDataGraph[counter].Unit = "°C";
				currentDataGraph[counter].Labelbrush = Brushes.Black;
				currentDataGraph[counter].div_as_Value_per_cm = 1.0;
			}
			// Init a Trigger Value at HEX-Temp
			currentDataGraph[SnapshotasignedtothisGraph].TriggerlineAmp = 5.0;
			
			// Two value axes, 0 on the left and 1 on the right; their ZoomOffset comes from
			// preset_Y_ZoomOffset.
			currentOrdinateGraph = new Graph[NumberofOrdinateAxes];
            for (int counter = 0; counter < NumberofOrdinateAxes; counter++)
            {
				currentOrdinateGraph[counter] = new Graph();
				currentOrdinateGraph[counter].NumberFont = this.Font;
				currentOrdinateGraph[counter].UnitFont = new Font(this.Font.Name, this.Font.Size*1.5f, FontStyle.Regular);
				currentOrdinateGraph[counter].Unit = "°C";
				currentOrdinateGraph[counter].Labelbrush = Brushes.Black;
				currentOrdinateGraph[counter].div_as_Value_per_cm = 1.0;
				currentOrdinateGraph[counter].ZoomOffset = preset_Y_ZoomOffset[counter];

			}
			
			// Time axis in seconds. The preset scale is copied into the default, zoom and previous
			// zoom values, so the first frame is unzoomed.
			currentTimeGraph = new Graph();
			currentTimeGraph.NumberFont = this.Font;
			currentTimeGraph.UnitFont = new Font(this.Font.Name, this.Font.Size*1.5f, FontStyle.Regular);
			currentTimeGraph.Unit = "s";
			currentTimeGraph.Labelbrush = Brushes.Black;
			currentTimeGraph.div_as_Value_per_cm = 0.1;
			currentTimeGraph.default_div_as_Value_per_cm = preset_div_sec_per_cm_X;
			currentTimeGraph.zoom_div_as_Value_per_cm = preset_div_sec_per_cm_X;
			currentTimeGraph.prev_zoom_div_as_Value_per_cm = preset_div_sec_per_cm_X;

			// Every snapshot slot starts empty.
			currentVideosnapshot = new Videosnapshot[NumberofVideoSnaphots];
            for (int counter = 0; counter < NumberofVideoSnaphots; counter++)
            {
				currentVideosnapshot[counter] = new Videosnapshot();
			}

			currentGraphDictionary = new Dictionary<string, int>();
			currentGraphDictionaryEnabledGraphs = new Dictionary<string, int>();
		}
		
		/// <summary>
		/// Sets name, unit, pen, autorange mode, visibility and hardware limits of one graph, and
		/// registers its EnumName. Indices outside 0..NumberofGraphs-1 are ignored.
		/// </summary>
		public void SpecifyGraphProperties(int index, string NameofGraph, string EnumNameofGraph, string Unit, Color graphColor, int LineWidth, int AxisAssignment, Graph.AutorangeMode autoRangethisGraph, bool Visible, double Hardware_min, double Hardware_max)
		{
			if(index > (NumberofGraphs - 1))
			{
				return;
			}
			
			if(index < 0)
			{
				return;
			}
			
			GraphModifierMutex.WaitOne();
			currentDataGraph[index].Name = NameofGraph;
			currentDataGraph[index].EnumName = EnumNameofGraph;
			currentDataGraph[index].Unit = Unit;
			currentDataGraph[index].GraphPen = new Pen(graphColor, LineWidth);
			currentDataGraph[index].currentAutorangeMode = autoRangethisGraph; 
			currentDataGraph[index].defaultAutorangeMode = autoRangethisGraph; 
			currentDataGraph[index].Visible = Visible; 
			currentDataGraph[index].Vissble_seenbyUser = Visible; 
			currentDataGraph[index].PeakAmp_max_Hardware = Hardware_max;
			currentDataGraph[index].PeakAmp_min_Hardware = Hardware_min;
			// An AxisAssignment of 2 or more keeps the graph's previous assignment.
			if(AxisAssignment < NumberofOrdinateAxes)
			{
				currentDataGraph[index].Assignment = AxisAssignment; 
			}
			// A repeated EnumName makes Dictionary.Add throw ArgumentException, so each name is
			// specified once after every InitDefaultSetup.
			currentGraphDictionary.Add(EnumNameofGraph, index);
		 if(Visible)
		 {
		  currentGraphDictionaryEnabledGraphs.Add(EnumNameofGraph, index);
		 }
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Changes a graph found by its EnumName; an unknown name or an empty dictionary does
		/// nothing.
		/// </summary>
		public void ModifyGraphProperties(string NameofGraph, string EnumNameofGraph, string Unit, Color graphColor, int LineWidth, int AxisAssignment, Graph.AutorangeMode autoRangethisGraph, bool Visible)
		{
			if(currentGraphDictionary.Count < 1)
			{
				return;
			}
			int index = 0;
			if (!currentGraphDictionary.TryGetValue(EnumNameofGraph, out index))
			{
				return;
			}
			
			if(index > (NumberofGraphs - 1))
			{
				return;
			}
			
			if(index < 0)
			{
				return;
			}
			
			GraphModifierMutex.WaitOne();
			currentDataGraph[index].Name = NameofGraph;
			currentDataGraph[index].EnumName = EnumNameofGraph;
			currentDataGraph[index].Unit = Unit;
			currentDataGraph[index].GraphPen = new Pen(graphColor, LineWidth);
			currentDataGraph[index].currentAutorangeMode = autoRangethisGraph; 
			currentDataGraph[index].defaultAutorangeMode = autoRangethisGraph; 
			currentDataGraph[index].Visible = Visible; 
			currentDataGraph[index].Visible = Visible; 
			if(AxisAssignment < NumberofOrdinateAxes)
			{
				currentDataGraph[index].Assignment = AxisAssignment; 
			}
			// The axis' global and hardware extremes are reset to Double.MinValue and
			// Double.MaxValue, so the next frames rebuild them from the changed set of graphs.
			currentOrdinateGraph[currentDataGraph[index].Assignment].PeakAmp_max_Global = Double.MinValue; 
			currentOrdinateGraph[currentDataGraph[index].Assignment].PeakAmp_min_Global = Double.MaxValue;
			currentOrdinateGraph[currentDataGraph[index].Assignment].PeakAmp_max_Hardware = Double.MinValue; 
			currentOrdinateGraph[currentDataGraph[index].Assignment].PeakAmp_min_Hardware = Double.MaxValue;
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Moves the trigger line to the named graph and level, and makes that graph the snapshot
		/// graph.
		/// </summary>
		public void ModifyTriggerAssignmentandLevel(string NameofGraph, string EnumNameofGraph,  bool loc_ShowTriggerLevel, double TriggerLevel)
		{
			if(currentGraphDictionary.Count < 1)
			{
				return;
			}
			// The lookup uses the dictionary indexer, so an unknown name throws
			// KeyNotFoundException to the caller.
			int index = currentGraphDictionary[EnumNameofGraph];
			if(index > (NumberofGraphs - 1))
			{
				return;
			}
			
			if(index < 0)
			{
				return;
			}
			
			GraphModifierMutex.WaitOne();
			currentDataGraph[index].TriggerlineAmp = TriggerLevel;
			SnapshotasignedtothisGraph = index;
			ShowTriggerLevel = loc_ShowTriggerLevel;
			currentDiagramCommand = DiagramCommand.ShowTriggerlevelline;
			GraphModifierMutex.ReleaseMutex();
		}

		/// <summary>
		/// Opens the buffer, clears the offline flag and posts Start. From Idle the thread goes
		/// through Init to ProcessFrames; while already running it restarts peak counting and
		/// scrolling.
		/// </summary>
		public void Start(bool PeakDetector, bool Antishutter)
		{
		  toolStripButtonHoldContinue.Checked = false;
		  toolStripButtonHoldContinue.Text = "H";
		  RingbufferLocked = false;
		  OfflineDataisShown = false;
		  this.startOptions.PeakDetector = PeakDetector;
		  this.startOptions.Antishutter = Antishutter;
		  currentDiagramCommand = DiagramCommand.Start;
		}
		
		/// <summary>
		/// Free bytes on the drive holding path, found by comparing drive root names; -1 when no
		/// ready drive matches.
		/// </summary>
		private Int64 GetTotalFreeSpace(string path)
        {
			string driveName = Path.GetPathRoot(new FileInfo(path).FullName);
			foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
			{
			 if (driveInfo.IsReady && (driveInfo.Name == driveName))
			 {
				return driveInfo.TotalFreeSpace;
			 }
			}
			return -1;
		}
		
		
		/// <summary>
		/// Asks the thread to switch antishutter off and forget its learned lag. It has no effect
		/// while antishutter was enabled by default at Start.
		/// </summary>
		public void ResetAntishutter()
		{
		 resetAntishutter = true;
		}
		/// <summary>
		/// Sets the time origin used by both AddData overloads, opens the buffer and restarts the
		/// interval average.
		/// </summary>
		public void SetStartTime(Int64 locStartTime)
		{
		  RingbufferLocked = false;
		  Sample_PrevT = -1;
		  StartTime = locStartTime;
		}
		
		/// <summary>
		/// Freezes the display at the newest sample and locks the buffer; the thread stays in
		/// ProcessFrames. A HoldOnStop while the display is already held is ignored.
		/// </summary>
		public void Stop()
		{
		  toolStripButtonHoldContinue.Checked = true;
		  toolStripButtonHoldContinue.Text = "C";
		  currentDiagramCommand = DiagramCommand.HoldOnStop;
		  	RingbufferLocked = true;
		  	Thread.Sleep(ScrollbarMaxStepsize);
		}

		delegate void ConsumerSendStopACK();
		/// <summary>
		/// Runs on the UI thread; Invoke blocks the drawing thread until it returns, so the stored
		/// re-initialization never overlaps a frame. The callback is cleared after one use.
		/// </summary>
		private void SendStopACK()
		{
		 if (this.InvokeRequired)
			{
				Invoke(new ConsumerSendStopACK(SendStopACK));
				return;
			}

		 if(currentDelegateStopACKexecute != null)
		 {
		  currentDelegateStopACKexecute();
		 }
		 currentDelegateStopACKexecute = null;
		}

		/// <summary>
		/// Holds the display like Stop, but leaves the buffer open.
		/// </summary>
		public void HoldOn_datasourceisgone()
		{
		  toolStripButtonHoldContinue.Checked = true;
		  toolStripButtonHoldContinue.Text = "C";
		  currentDiagramCommand = DiagramCommand.HoldOn;
		}

		/// <summary>
		/// Bufferselection depending an HoldmodeOn / HoldModeOff
		/// </summary>
		public void AddData(double []locData, string currentSnapshotIdentifier)
		{
			// Timestamps samples with the local clock relative to StartTime. Calls while the
			// buffer is locked, or with a wrong number of values, are dropped without notice.
			if(RingbufferLocked == true)
			{
				return;
			}
			if(locData.Length != NumberofGraphs)
			{
				return;
			}
			
			// Relative time in ticks, the unit of TimeCoordinate.
			Int64 currentTime = System.DateTime.Now.Ticks - StartTime;
            if ((Sample_PrevT != -1))
            {
                if (currentTime == System.DateTime.Now.Ticks)
                {
                    Discardcount += 1;
                    return;
                }
            }
           
			// Exponential average of the interval in milliseconds: a previous 10 ms and a new
			// interval of 20 ms give 0.9·10 + 0.1·20 = 11 ms. It is skipped for the first sample
			// after a reset, when Sample_PrevT is -1.
			if (Sample_PrevT > 0)
			{
                currentSampleTime = 0.9 * currentSampleTime + 0.1 * ((currentTime - Sample_PrevT) / (double)CTicksto1msec);
			}
			Sample_PrevT = currentTime;
#pragma warning disable 168
			try
				{
				 BlockAdddata.WaitOne();
				}
				catch(Exception exception)
				{
				}
#pragma warning restore 168
			// Block Copy needs a buffer in bytes
			Buffer.BlockCopy(locData, 0, DataCoordinate, DataAddress*NumberofGraphs*sizeof(double), NumberofGraphs*sizeof(double));
			// While held, the times the display is frozen on are kept; auxTimeCoordinate keeps the
			// real times so HoldOff can copy them back.
			if(!HoldOn)
			{
				TimeCoordinate[DataAddress] = currentTime;
			}
			auxTimeCoordinate[DataAddress] = currentTime;
			SnapshotIdentifiers[DataAddress] = currentSnapshotIdentifier;
			DataAddress++;
			// The full-buffer stop fires once, at the first wrap of the write position, and leaves
			// the buffer locked until Start or SetStartTime.
			if(DataAddress == DataSize)
			{
				if(StopRequestafterBufferfull == true)
				{
				 StopRequestafterBufferfull = false;
				 currentDiagramCommand = DiagramCommand.HoldOn;
					RingbufferLocked = true;
					RingBufferFullMessage = true;
				}
			}
		
			// Wraps the write position; after a wrap the slot it points to holds the oldest
			// sample.
			DataAddress %= DataSize;
			BlockAdddata.ReleaseMutex();
		}

		// same as under interface must be used 
		// by upcounter, since the interface network time cannot self update the local clock like Windows can
		/// <summary>
		/// Bufferselection depending an HoldmodeOn/HoldModeOff
		/// </summary>
		public void AddData(double []locData, Int64 estSampleTime, string currentSnapshotIdentifier)
		{
			// Same as the other overload, but the caller supplies the sample time in ticks.
			if(RingbufferLocked)
			{
				return;
			}
			if(locData.Length != NumberofGraphs)
			{
				return;
			}
			
			// Samples earlier than StartTime are dropped, so SetStartTime should use the same
			// clock as estSampleTime.
			Int64 currentTime = estSampleTime - StartTime;
			if(currentTime < 0)
			{
				return;
			}

			if(Sample_PrevT > 0)
			{
                currentSampleTime = 0.9 * currentSampleTime + 0.1 * ((currentTime - Sample_PrevT) / (double)CTicksto1msec);
			}
			Sample_PrevT = currentTime;
			
			BlockAdddata.WaitOne();
			// Block Copy needs a buffer in bytes
			Buffer.BlockCopy(locData, 0, DataCoordinate, DataAddress*NumberofGraphs*sizeof(double), NumberofGraphs*sizeof(double));
			if(!HoldOn)
			{
				TimeCoordinate[DataAddress] = currentTime;
			}
			auxTimeCoordinate[DataAddress] = currentTime;
			SnapshotIdentifiers[DataAddress] = currentSnapshotIdentifier;
			DataAddress++;
			if(DataAddress == DataSize)
			{
				if(StopRequestafterBufferfull == true)
				{
				 StopRequestafterBufferfull = false;
				 currentDiagramCommand = DiagramCommand.HoldOn;
					RingbufferLocked = true;
					RingBufferFullMessage = true;
				}
			}
		
			DataAddress %= DataSize;
			BlockAdddata.ReleaseMutex();
		}

		/// <summary>
		/// Stages file name and header; the thread writes the file in its SaveGraph state.
		/// </summary>
		public void SaveDataRequest(string loc_PathFilename, short loc_TemprangeDecimal, DateTime loc_StartDateTime, string loc_unit, string loc_header)
		{
			Graph_PathFilename = loc_PathFilename;
			Graph_TemprangeDecimal = loc_TemprangeDecimal;
			Graph_StartDateTime = loc_StartDateTime;
			Graph_header = loc_header;
			currentDiagramCommand = DiagramCommand.SaveGraphCommand;
		}

		/// <summary>
		/// Marks the hold button as held and posts the load; the thread reads the file in
		/// LoadGraph.
		/// </summary>
		public void LoadDataRequest(string loc_PathFilename)
		{
			toolStripButtonHoldContinue.Checked = true;
			toolStripButtonHoldContinue.Text = "C";
			Graph_PathFilename = loc_PathFilename;
			currentDiagramCommand = DiagramCommand.LoadGraphCommand;
		}
		
		// Update the current text in the output window to the new text
		private void SetText(string Text)
		{
			// Reports text to the owner under MainMessageError; it is also used for ordinary
			// status text.
			CommandToMainForm(MainMessageError,new UInt32[1],Text);
		}
		
		/// <summary>
		/// Stores the owner's callback; the return value is always true.
		/// </summary>
		public bool InstallCallback(CommandReceiver currentCommandReceiver)
		{
			CommandToMainForm = currentCommandReceiver;
			return true;
		}
		
		/// <summary>
		/// Owner's entry point: DiagramMessageON starts the drawing thread unless it is running,
		/// DiagramMessageOFF asks it to end, and other codes are ignored.
		/// </summary>
		public void Command(int CommandIndex,UInt32[] Commands,string Text)
		{
			switch(CommandIndex)
			{
				case DiagramMessageON:
					if(!DiagramProcess_ON)
					{
						DiagramProcess = new Thread(new ThreadStart(DiagramProcess_Func));
						DiagramProcess.Start();
					}
					break;
				case DiagramMessageOFF:
					DiagramProcess_askforOFF = true;
					break;
			}
		}

		/// <summary>
		/// Returns the current X scale and the two Y zoom offsets, for example to pass back into
		/// InitDefaultSetup later.
		/// </summary>
		public void GetZoomSetting(ref double loc_X_div_as_Value_per_cm, ref double[]loc_Y_ZoomOffset)
		{
			loc_X_div_as_Value_per_cm = this.currentTimeGraph.zoom_div_as_Value_per_cm;
            loc_Y_ZoomOffset = new double[NumberofOrdinateAxes];
            loc_Y_ZoomOffset[0] = currentOrdinateGraph[0].ZoomOffset;
            loc_Y_ZoomOffset[1] = currentOrdinateGraph[1].ZoomOffset;
		}

		/// <summary>
		/// Posts the export; the thread copies the last frame's data.
		/// </summary>
		public void ExportDatatoClipboard()
		{
			currentDiagramCommand = DiagramCommand.ExportDatatoClipboard;
		}

		/// <summary>
		/// Both mutexes are held while the values change, so neither the peak counter nor a frame
		/// sees half-updated parameters.
		/// </summary>
		public void PeakDetector(bool loc_enabled, int index, double threshold, double hysteresis, bool triggerLine)
		{
		 PeakDetector_ParameterAccess.WaitOne();
		 GraphModifierMutex.WaitOne();
		 PeakDetector_graphindex = index;
		 PeakDetector_threshold = threshold;
		 PeakDetector_hysteresis = hysteresis;
		 PeakDetector_showTriggerline = triggerLine;
		 GraphModifierMutex.ReleaseMutex();
		 PeakDetector_ParameterAccess.ReleaseMutex();
		 currentDiagramCommand = loc_enabled ? DiagramCommand.Peakspersecond_enabled : DiagramCommand.Peakspersecond_disabled;
		}

		/// <summary>
		/// This overload posts Peakspersecond_disabled whatever loc_enabled is.
		/// </summary>
		public void PeakDetector(bool loc_enabled)
		{
			currentDiagramCommand = DiagramCommand.Peakspersecond_disabled;
		}

		/// <summary>
		/// State machine of the diagram thread: collects the visible frame from the ring buffer,
		/// renders it and handles hold, zoom, scroll, snapshots, peak counting, load and save.
		/// </summary>
		private void DiagramProcess_Func()
		{
			// Announces the thread to the owner with the same code as the start request.
			CommandToMainForm(DiagramMessageON, new UInt32[1], "DiagramProcess->ON");
			DiagramProcess_ON = true;
			DiagramProcess_askforOFF = false;

			// All drawing and timing state lives in locals of this thread; only the fields above
			// are shared with other threads.
			int counter = 0, subCounter = 0, snapshotCounter, antishutterSample;
			int screenWidth = 0, screenHeight = 0;
			int marginX, marginY;
			Size textSize;
			string label;
			int minGridSpacingX, minGridSpacingY;
			int gridDivisionsX = 0, gridDivisionsY = 0;
			int gridSpacingX = 0, gridRemainderX = 0;
			bool clippedStart, clippedEnd;
			Int64 help = 0, scrollTime, scrollShift, help2;
			Int64 fillupTime = 0;
			Int64 nowTime = 0;
			Int64 frameStart, frameStop, frameSpan, defaultSpan, zoomSpan, unzoomedSpan;
			Int64 newestTime = 0, oldestTime = 0, minimumSpan;
			Int64 previousNewestTime = 0, antishutterCheckTime = 0, displayLag, minimumLag = 0;
			int newestAddress = 0, oldestAddress = 0, bufferEntries, frameEntries;
			double scrollPosition = 0;
			bool scrollPositionChanged = false;
			int address, frameStartAddress = 0, frameBufferSize, frameStopAddress = 0;
			Int64 loadedStartTime;
			Rectangle snapshotRect = new Rectangle(0, 0, 100, 100);
			bool collapsing;
			double collapseMin, collapseMax, span;
			double[,] frameData = null;
			Int64[] frameTime = null;
			string[] frameSnapshots = null;
			bool searchOn, searchOff;
			int x1, x2, y1 = 0, y2 = 0, yMin, yMax, collapseX;
			Graphics screenGraphics = null;
			Pen axisPen = new Pen(Color.Black, 1);
			Brush marginBrush = Brushes.White;
			Pen gridPen = new Pen(Color.LightGray, 1);
			gridPen.DashPattern = new float[] { 4, 2 };
			Brush backgroundBrush = Brushes.White;
			Point[] points, drawPoints;
			int pointCount;
			bool zoomRequest = false, zoomFull = false, mouseClick = false, mouseDoubleClick = false;
			bool snapshotsShown = false, showTriggerline = false, showInfoBox = false;
			int infoHeight, infoWidth;
			Point clickPoint = new Point();
			Pen infoPen = new Pen(Color.Red, 1);
			infoPen.DashStyle = DashStyle.Dash;
			Pen peakPen = new Pen(Color.Orange, 1);
			peakPen.DashStyle = DashStyle.Dash;
			int freeSnapshot, foundSnapshot;
			Rectangle snapshotArea = new Rectangle();
			string snapshotPath;
			int snapshotSize = 100;
			double sampleTime = 0;
			StreamWriter writer;
			int snapshotCount;
			Int64 requiredSpace;
			FileInfo fileInfo;
			string snapshotFolder;
			TimeSpan timeSpan;
			Int64 subSeconds;
			string headerLine, timeFormat, timeString, subSecondString;
			bool returnToIdle = true;
			string line;
			string[] items;
			double version;
			int ringbufferSize, numberOfValues;
			string unit, thicknessString, colorsString;
			Color[] colors;
			double[] thickness;
			string assignmentString;
			int[] assignments;
			string signString;
			string[] units;
			string enabledString;
			bool[] enabled;
			string namesString, graphName;
			string[] localizedNames;
			string snapshotGraphName;
			string snapshotRootFolder = null;
			// The X scrollbar runs 0..1000. scrollbarMax is the largest value the thumb can reach,
			// which becomes Maximum - LargeChange + 1 after the first scroll; scrollbar sizes are
			// refreshed every 30 frames.
			int scrollbarUpdateInterval = 30;
			int frameCounter = 0;
			int scrollbarLargeChange = 100;
			int scrollbarRange = 1000;
			int scrollbarMax = scrollbarRange;
			bool scrollbarLocked = false;
			double[] currentValues = new double[1];
			// Numbers in saved files use a comma as decimal separator and a dot as group
			// separator, whatever the culture.
			NumberFormatInfo numberFormat = new NumberFormatInfo();
			numberFormat.NumberDecimalSeparator = ",";
			numberFormat.NumberGroupSeparator = ".";
			bool arrowLeft = false;
			bool arrowRight = false;
			// Format of the time labels; the number of decimals adapts to the zoom.
			string timeFormatString = "0.0";
			int labelHistory = 4;
			string[] previousLabels = new string[labelHistory];
			int labelLength;
			bool wideLabels = false;
			bool zoomChanged = false;
			int frameCount = 0;
			// Thumb to the right end, so the view follows the newest data.
			UpdateXScrollbar(990, -2);
			char[] unitChars;
			Int64 lastPeakCheck = 0;
			bool aboveThreshold;
			int peakCount = 0;
			Int64 peakInterval;
			double peaksPerSecond = 0;
			bool peakDetectorOn = false;
			int peakCheckSeconds = 1;
			bool peakFound = false;
			bool lagDetected = false;
			bool antishutterDefault = false;
			bool antishutterActive = false;

			// Main loop: each pass handles one state. State changes are the only way the work is
			// sequenced.
			while (DiagramProcess_ON)
			{
				switch (currentDiagramState)
				{
					// Idle waits for Start, a load or a save. A Stop arriving here is only
					// consumed, because nothing is running that needs an acknowledgement.
					case DiagramStates.Idle:
						switch (currentDiagramCommand)
						{
							case DiagramCommand.Start:
								if (startOptions.PeakDetector)
								{
									peakCount = 0;
									lastPeakCheck = 0;
									peakDetectorOn = true;
									peakCheckSeconds = 1;
									peakFound = false;
								}
								if (startOptions.Antishutter)
								{
									SetText("Antishutter is per default enbaled !");
									antishutterDefault = true;
								}
								else
								{
									antishutterDefault = false;
								}
								frameCount = 0;
								// Scroll to the newest end.
								scrollPosition = scrollbarRange;
								scrollbarMax = scrollbarRange;
								UpdateXScrollbar(990, -2);
								HoldOn = false;
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.Init;
								break;
							case DiagramCommand.HoldOnStop:
							case DiagramCommand.Stop:
								currentDiagramCommand = DiagramCommand.none;
								break;
							case DiagramCommand.LoadGraphCommand:
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.LoadGraph;
								break;
							case DiagramCommand.SaveGraphCommand:
								currentDiagramCommand = DiagramCommand.none;
								// A save started from Idle returns to Idle afterwards.
								returnToIdle = true;
								currentDiagramState = DiagramStates.SaveGraph;
								break;
						}
						Thread.Sleep(100);
						if (DiagramProcess_askforOFF)
						{
							currentDiagramState = DiagramStates.ShutDown;
						}
						break;

					// Init rebuilds the bitmap and grid for the current picture box size. marginX
					// is the width of "8888.8" and marginY twice its height.
					case DiagramStates.Init:
						SetText("FastDiagramInit..");
						returnToIdle = false;
						screenWidth = pictureBox1.Width;
						screenHeight = pictureBox1.Height;
						currentScreen = new Bitmap(screenWidth, screenHeight);
						screenGraphics = Graphics.FromImage(currentScreen);
						textSize = TextRenderer.MeasureText("8888.8", currentTimeGraph.NumberFont);
						marginX = textSize.Width;
						marginY = textSize.Height * 2;
						currentGraphDrawingArea = new Rectangle(marginX, marginY, screenWidth - 2 * marginX, screenHeight - 2 * marginY);
						minGridSpacingX = (int)dpi_X;
						if (wideLabels)
						{
							minGridSpacingX = (int)(dpi_X * 2.0);
						}
						gridRemainderX = 0;
						for (counter = 2; counter < 100; counter *= 2)
						{
							if (currentGraphDrawingArea.Width / counter < minGridSpacingX)
							{
								gridDivisionsX = counter - 1;
								gridSpacingX = currentGraphDrawingArea.Width / counter;
								if (currentGraphDrawingArea.Width % counter == 0)
								{
									break;
								}
								// When the width is not a multiple of the section count, the
								// drawing loop stops one spacing earlier.
								gridRemainderX = gridSpacingX;
								break;
							}
						}
						// Grid spacing in centimetres, the unit the time scale is given in: 50 px
						// at 96 DPI is 1.32 cm.
						currentTimeGraph.AuxlineSpace_in_cm = gridSpacingX / dpi_X * 2.54;
						// Horizontal lines stay at least DPI/1.8 pixels apart (53 at 96 DPI). For
						// a 300 px high plot, 150 and 75 pass and 37 gives 8, reduced to 7 because
						// 300 is not a multiple of 8.
						minGridSpacingY = (int)(dpi_Y / 1.8);
						for (counter = 2; counter < 100; counter *= 2)
						{
							if (currentGraphDrawingArea.Height / counter < minGridSpacingY)
							{
								gridDivisionsY = counter;
								if (currentGraphDrawingArea.Height % counter == 0)
								{
									break;
								}
								gridDivisionsY--;
								break;
							}
						}
						// Antishutter learning starts over after every Init.
						nowTime = 0;
						newestTime = 0;
						lagDetected = false;
						currentValues = new double[NumberofGraphs];
						currentDiagramState = DiagramStates.ProcessFrames;
						break;

					// ProcessFrames first handles one posted command. If the state is unchanged,
					// it then copies the visible window, draws one frame and sleeps 30 ms.
					case DiagramStates.ProcessFrames:
					{
						currentDiagramState = DiagramStates.ProcessFrames;
						DiagramCommand command = currentDiagramCommand;
						switch (command)
						{
							// Start while running restarts peak counting, antishutter learning and
							// scrolling without rebuilding the grid.
							case DiagramCommand.Start:
								currentDiagramCommand = DiagramCommand.none;
								resetAntishutter = false;
								if (startOptions.PeakDetector)
								{
									peakCount = 0;
									lastPeakCheck = 0;
									peakDetectorOn = true;
									peakCheckSeconds = 1;
									peakFound = false;
								}
								if (startOptions.Antishutter)
								{
									SetText("Antishutter is per default enbaled !");
									antishutterDefault = true;
								}
								else
								{
									antishutterDefault = false;
								}
								minimumLag = 0;
								previousNewestTime = 0;
								scrollPosition = scrollbarRange;
								scrollbarMax = scrollbarRange;
								HoldOn = false;
								break;
							case DiagramCommand.Stop:
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.Stop;
								break;
							case DiagramCommand.Resize:
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.Init;
								break;
							// HoldOn freezes at the newest written slot; if nothing was written
							// yet, the request is dropped after a 30 ms wait.
							case DiagramCommand.HoldOnStop:
							case DiagramCommand.HoldOn:
								currentDiagramCommand = DiagramCommand.none;
								// Stop must not move an existing hold to newer data.
								if (command == DiagramCommand.HoldOnStop && HoldOn)
								{
									break;
								}
								BlockAdddata.WaitOne();
								help = DataAddress - 1;
								if (help < 0)
								{
									help = DataSize - 1;
								}
								if (TimeCoordinate[help] == -1)
								{
									BlockAdddata.ReleaseMutex();
									Thread.Sleep(30);
									break;
								}
								currentTimeGraph.HoldonTime = TimeCoordinate[help];
								currentTimeGraph.HoldonTime_Adress = (int)help;
								HoldOn = true;
								BlockAdddata.ReleaseMutex();
								break;
							// HoldOff copies back the real times collected while held (DataSize ×
							// 8 bytes), so the display resumes with the samples that arrived
							// during the hold.
							case DiagramCommand.HoldOff:
								BlockAdddata.WaitOne();
								Buffer.BlockCopy(auxTimeCoordinate, 0, TimeCoordinate, 0, DataSize * sizeof(Int64));
								HoldOn = false;
								BlockAdddata.ReleaseMutex();
								currentDiagramCommand = DiagramCommand.none;
								break;
							// The thumb position becomes scrollPosition. Reaching the largest
							// value the thumb can take (Maximum - LargeChange + 1) locks the view
							// to the newest data.
							case DiagramCommand.Scrollbarcommad:
								SetText("ScrollbarCommand");
								scrollPosition = currentXScollbarposition;
								scrollbarMax = scrollbarRange - scrollbarLargeChange + 1;
								if (scrollPosition == scrollbarMax)
								{
									scrollbarLocked = true;
									scrollPosition = scrollbarRange;
									scrollbarMax = scrollbarRange;
									SetText("X Scrollbar locked");
								}
								else
								{
									scrollbarLocked = false;
								}
								currentDiagramCommand = DiagramCommand.none;
								break;
							case DiagramCommand.ArrowXScrollCommand_right:
								arrowRight = true;
								currentDiagramCommand = DiagramCommand.none;
								break;
							case DiagramCommand.ArrowXScrollCommand_left:
								arrowLeft = true;
								currentDiagramCommand = DiagramCommand.none;
								break;
							case DiagramCommand.Zoomcommand:
								currentDiagramCommand = DiagramCommand.none;
								zoomRequest = true;
								break;
							// Clicks outside the plot area are dropped.
							case DiagramCommand.MouseClickCommand:
								currentDiagramCommand = DiagramCommand.none;
								if (currentGraphDrawingArea.Contains(currentMouseClickPoint))
								{
									clickPoint = currentMouseClickPoint;
									mouseClick = true;
								}
								break;
							case DiagramCommand.MouseDoubleClickCommand:
								currentDiagramCommand = DiagramCommand.none;
								if (currentGraphDrawingArea.Contains(currentMouseClickPoint))
								{
									clickPoint = currentMouseClickPoint;
									mouseDoubleClick = true;
								}
								break;
							case DiagramCommand.ShowTriggerlevelline:
								currentDiagramCommand = DiagramCommand.none;
								showTriggerline = ShowTriggerLevel;
								break;
							case DiagramCommand.SaveGraphCommand:
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.SaveGraph;
								break;
							case DiagramCommand.LoadGraphCommand:
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.LoadGraph;
								break;
							case DiagramCommand.ExportDatatoClipboard:
								currentDiagramCommand = DiagramCommand.none;
								currentDiagramState = DiagramStates.ExportGraphtoClipboard;
								break;
							case DiagramCommand.Peakspersecond_enabled:
								currentDiagramCommand = DiagramCommand.none;
								peakCount = 0;
								lastPeakCheck = 0;
								peakDetectorOn = true;
								peakCheckSeconds = 1;
								peakFound = false;
								break;
							case DiagramCommand.Peakspersecond_disabled:
								currentDiagramCommand = DiagramCommand.none;
								peakDetectorOn = false;
								break;
						}

						// A command that changed the state leaves before drawing; the new state
						// runs on the next pass.
						if (DiagramProcess_askforOFF)
						{
							currentDiagramState = DiagramStates.ShutDown;
						}
						if (currentDiagramState != DiagramStates.ProcessFrames)
						{
							break;
						}

						frameStartAddress = 0;
						frameStopAddress = 0;
						searchOn = true;
						searchOff = false;
						// From here the buffer stays locked until the frame has been copied out;
						// every early exit releases it first.
						BlockAdddata.WaitOne();
						sampleTime = currentSampleTime;
						// Live data: the newest sample is in the slot before DataAddress. The
						// oldest is in slot 0, unless slot DataAddress was already written, which
						// means the buffer has wrapped.
						if (!HoldOn)
						{
							nowTime = DateTime.Now.Ticks - StartTime;
							address = DataAddress - 1;
							if (address < 0)
							{
								address = DataSize - 1;
							}
							if (TimeCoordinate[address] == -1)
							{
								BlockAdddata.ReleaseMutex();
								Thread.Sleep(30);
								break;
							}
							newestTime = TimeCoordinate[address];
							newestAddress = address;
							oldestTime = TimeCoordinate[0];
							oldestAddress = 0;
							if (TimeCoordinate[DataAddress] != -1)
							{
								oldestTime = TimeCoordinate[DataAddress];
								oldestAddress = DataAddress;
							}
							// Antishutter acts only once the buffer holds a full default span;
							// while it is filling, antishutter is off and its learned lag is
							// discarded.
							if (fillupTime > 0)
							{
								antishutterActive = false;
								lagDetected = false;
								minimumLag = 0;
							}
							else
							{
								if (antishutterDefault)
								{
									antishutterActive = true;
								}
								if (resetAntishutter && !antishutterDefault)
								{
									antishutterActive = false;
									lagDetected = false;
									minimumLag = 0;
									resetAntishutter = false;
									SetText("FastDiagramm: Antishutter->OFF (reset)");
								}
								// Data arriving more than 5,000,000 ticks (0.5 s) after the
								// previous frame's newest sample counts as a lag. The flag is
								// evaluated once per second and switches antishutter on if a lag
								// occurred in that second.
								if (previousNewestTime != 0)
								{
									if (!antishutterActive)
									{
										help2 = TimeCoordinate[address] - previousNewestTime;
										if (help2 > 5000000)
										{
											lagDetected = true;
										}
										if (nowTime > antishutterCheckTime + CTicksto1Sec)
										{
											if (lagDetected)
											{
												SetText("FastDiagramm: Antishutter->ON");
												antishutterActive = true;
											}
											antishutterCheckTime = nowTime;
											lagDetected = false;
										}
									}
								}
								else
								{
									// First frame after Start: there is no previous newest sample
									// to compare with yet.
									antishutterActive = false;
									SetText("FastDiagramm: Antishutter->OFF");
								}
							}
							// With antishutter on, the frame ends at now minus the smallest lag
							// seen instead of at the newest sample, so the right edge advances
							// with the clock between bursts of data. Every tenth frame the lag
							// grows by 1 ms, so it can follow a rising delay.
							if (antishutterActive)
							{
								displayLag = nowTime - TimeCoordinate[address];
								if (displayLag < 0)
								{
									displayLag = 0;
								}
								if (minimumLag == 0 || displayLag < minimumLag)
								{
									minimumLag = displayLag;
								}
								if (frameCount % 10 == 0)
								{
									minimumLag += CTicksto1msec;
								}
								newestTime = nowTime - minimumLag;
							}
							// Kept to measure the gap to the next frame's newest sample.
							previousNewestTime = TimeCoordinate[address];
						}
						else
						{
							// Held: the window ends at the hold slot, and the oldest sample is in
							// the slot after it once that slot has been written.
							antishutterActive = false;
							nowTime = currentTimeGraph.HoldonTime;
							address = (int)currentTimeGraph.HoldonTime_Adress;
							if (TimeCoordinate[address] == -1)
							{
								BlockAdddata.ReleaseMutex();
								Thread.Sleep(30);
								break;
							}
							newestTime = TimeCoordinate[address];
							newestAddress = address;
							oldestTime = TimeCoordinate[0];
							oldestAddress = 0;
							int nextAddress = address + 1;
							if (nextAddress == DataSize)
							{
								nextAddress = 0;
							}
							if (TimeCoordinate[nextAddress] != -1)
							{
								oldestTime = TimeCoordinate[nextAddress];
								oldestAddress = nextAddress;
							}
						}

						// Entries between oldest and newest; -1 means the buffer has wrapped and
						// is full. With a single sample nothing can be drawn yet.
						frameEntries = newestAddress - oldestAddress;
						if (frameEntries == -1)
						{
							frameEntries = DataSize;
						}
						if (frameEntries == 0)
						{
							BlockAdddata.ReleaseMutex();
							Thread.Sleep(30);
							break;
						}
						// Three average sample intervals, the least time a zoom must leave. For 10
						// s over 1000 entries that is 0.03 s.
						minimumSpan = (newestTime - oldestTime) / frameEntries;
						minimumSpan *= 3;
						// Span of an unzoomed frame: (divisions + 1) × cm per division × seconds
						// per cm × ticks per second. With 16 sections of 1.32 cm at 1 s/cm that is
						// 21.2 s.
						defaultSpan = (Int64)((gridDivisionsX + 1) * currentTimeGraph.AuxlineSpace_in_cm * currentTimeGraph.default_div_as_Value_per_cm * CTicksto1Sec);
						if (antishutterActive)
						{
							fillupTime = defaultSpan - (nowTime - oldestTime);
						}
						else
						{
							// fillupTime is the part of the default span not yet covered by data.
							// With 21.2 s default and 4 s of data it is 17.2 s; the frame is then
							// anchored at the oldest sample, and the axis extends to frameStop +
							// fillupTime.
							fillupTime = defaultSpan - (newestTime - oldestTime);
						}
						if (fillupTime < 0)
						{
							fillupTime = 0;
						}
						// Normally the frame ends at the newest sample and reaches back one
						// default span.
						frameStop = newestTime;
						frameStart = frameStop - defaultSpan;
						if (fillupTime > 0 && frameStart < oldestTime)
						{
							frameStart = oldestTime;
							frameStop = frameStart + defaultSpan;
						}
						frameSpan = frameStop - frameStart;

						// Zoom in during fill-up changes the base scale (default and startup
						// zoom); otherwise it only divides the zoom scale by 1.1. Zoom out works
						// only on a full frame and is undone if the window would start before the
						// oldest sample. Full range resets the scroll offsets and later shows
						// everything from oldest to newest.
						if (zoomRequest)
						{
							zoomRequest = false;
							switch (XZoomcommand)
							{
								case 1:
									zoomFull = false;
									if (fillupTime != 0)
									{
										currentTimeGraph.default_div_as_Value_per_cm /= 1.1;
										unzoomedSpan = (Int64)((gridDivisionsX + 1) * currentTimeGraph.AuxlineSpace_in_cm * currentTimeGraph.default_div_as_Value_per_cm * CTicksto1Sec);
										currentTimeGraph.zoom_div_as_Value_per_cm = unzoomedSpan / ((gridDivisionsX + 1) * currentTimeGraph.AuxlineSpace_in_cm * CTicksto1Sec);
										currentTimeGraph.startup_zoom_div_as_Value_per_cm = currentTimeGraph.zoom_div_as_Value_per_cm;
									}
									else
									{
										currentTimeGraph.prev_zoom_div_as_Value_per_cm = currentTimeGraph.zoom_div_as_Value_per_cm;
										currentTimeGraph.zoom_div_as_Value_per_cm /= 1.1;
										zoomChanged = true;
									}
									break;
								case 2:
									if (fillupTime == 0)
									{
										currentTimeGraph.prev_zoom_div_as_Value_per_cm = currentTimeGraph.zoom_div_as_Value_per_cm;
										currentTimeGraph.zoom_div_as_Value_per_cm *= 1.1;
										zoomSpan = (Int64)((gridDivisionsX + 1) * currentTimeGraph.AuxlineSpace_in_cm * currentTimeGraph.zoom_div_as_Value_per_cm * CTicksto1Sec);
										zoomSpan /= 2;
										currentTimeGraph.ZoomAddto_Time = defaultSpan - zoomSpan;
										if (frameStart + currentTimeGraph.ZoomAddto_Time < oldestTime)
										{
											currentTimeGraph.zoom_div_as_Value_per_cm = currentTimeGraph.prev_zoom_div_as_Value_per_cm;
										}
										zoomChanged = true;
									}
									break;
								case 3:
									currentTimeGraph.ScrollbarOffset_Time = 0;
									currentTimeGraph.ScrollbarOffset_Time_finetuning = 0;
									currentTimeGraph.zoom_div_as_Value_per_cm = currentTimeGraph.startup_zoom_div_as_Value_per_cm;
									zoomFull = true;
									break;
							}
						}

						// Zoomed frame: defaultSpan - zoomSpan is cut off, half at each end. If
						// less than minimumSpan would remain, the zoom is widened by 1.1 and this
						// frame is skipped.
						if (fillupTime == 0)
						{
							zoomSpan = (Int64)((gridDivisionsX + 1) * currentTimeGraph.AuxlineSpace_in_cm * currentTimeGraph.zoom_div_as_Value_per_cm * CTicksto1Sec);
							currentTimeGraph.ZoomAddto_Time = defaultSpan - zoomSpan;
							if (zoomSpan > 0 && currentTimeGraph.ZoomAddto_Time > frameSpan - minimumSpan)
							{
								currentTimeGraph.zoom_div_as_Value_per_cm *= 1.1;
								BlockAdddata.ReleaseMutex();
								SetText("Zoom increased by .1: " + currentTimeGraph.zoom_div_as_Value_per_cm.ToString());
								Thread.Sleep(100);
								break;
							}
							currentTimeGraph.ZoomAddto_Time /= 2;
							frameStop -= currentTimeGraph.ZoomAddto_Time;
							frameStart += currentTimeGraph.ZoomAddto_Time;
							frameSpan = frameStop - frameStart;
						}

						// scroll range in ticks and shift of the frame according to the scrollbar
						help = newestTime - (oldestTime + frameSpan);
						// scrollTime is the distance back from the newest sample for the current
						// thumb position. With 100 s of data, a 20 s frame and the thumb halfway
						// (500 of 1000), help is 80 s and the frame ends 40 s before the newest
						// sample.
						scrollTime = (Int64)(help * (1.0 - scrollPosition / scrollbarMax));
						scrollShift = newestTime - scrollTime;
						scrollShift -= frameStop;
						// Arrow keys step one fiftieth of the frame span. The fine-tuning offset
						// restarts from zero when the direction changes, and the thumb position is
						// recomputed from the resulting shift so it follows.
						if (arrowRight)
						{
							arrowRight = false;
							help2 = frameSpan / 50;
							if (currentTimeGraph.ScrollbarOffset_Time_finetuning > 0)
							{
								currentTimeGraph.ScrollbarOffset_Time_finetuning = 0;
							}
							currentTimeGraph.ScrollbarOffset_Time_finetuning -= help2;
							scrollShift += currentTimeGraph.ScrollbarOffset_Time_finetuning;
							help2 = -(scrollShift + frameStop - newestTime);
							if (help2 > 0)
							{
								scrollPosition = scrollbarMax * (1.0 - (double)help2 / (double)help);
								if (scrollPosition < 0)
								{
									scrollPosition = 0;
								}
							}
							scrollPositionChanged = true;
						}
						if (arrowLeft)
						{
							arrowLeft = false;
							help2 = frameSpan / 50;
							if (currentTimeGraph.ScrollbarOffset_Time_finetuning < 0)
							{
								currentTimeGraph.ScrollbarOffset_Time_finetuning = 0;
							}
							currentTimeGraph.ScrollbarOffset_Time_finetuning += help2;
							scrollShift += currentTimeGraph.ScrollbarOffset_Time_finetuning;
							help2 = -(scrollShift + frameStop - newestTime);
							if (help2 > 0)
							{
								scrollPosition = scrollbarMax * (1.0 - (double)help2 / (double)help);
								if (scrollPosition > scrollbarMax)
								{
									scrollPosition = scrollbarMax;
								}
							}
							scrollPositionChanged = true;
						}
						// The shift is applied only if the moved frame stays within the stored
						// data.
						if (frameStop + scrollShift <= newestTime && frameStart + scrollShift > oldestTime)
						{
							currentTimeGraph.ScrollbarOffset_Time = scrollShift;
							frameStop += currentTimeGraph.ScrollbarOffset_Time;
							frameStart += currentTimeGraph.ScrollbarOffset_Time;
						}
						// Full range replaces the frame with the whole buffer and derives the zoom
						// scale from it.
						if (zoomFull)
						{
							fillupTime = 0;
							frameStart = oldestTime;
							frameStop = newestTime;
							frameSpan = frameStop - frameStart;
							currentTimeGraph.zoom_div_as_Value_per_cm = frameSpan / ((gridDivisionsX + 1) * currentTimeGraph.AuxlineSpace_in_cm * CTicksto1Sec);
						}
						if (zoomChanged)
						{
							SetText(frameSpan.ToString());
							zoomChanged = false;
						}

						// search the end of the frame
						counter = 0;
						// Walks back from the newest slot to the last sample not after frameStop.
						// Up to 10 unwritten slots are passed over; after more than DataSize steps
						// it gives up. Under antishutter frameStop is capped at now instead of
						// snapping to a sample.
						while (searchOn)
						{
							if (TimeCoordinate[address] <= frameStop)
							{
								if (TimeCoordinate[address] != -1)
								{
									frameStopAddress = address;
									if (!antishutterActive)
									{
										frameStop = TimeCoordinate[address];
									}
									else if (frameStop > nowTime)
									{
										frameStop = nowTime;
									}
									break;
								}
								if (counter > 10)
								{
									searchOn = false;
									break;
								}
							}
							if (counter > DataSize)
							{
								searchOn = false;
								break;
							}
							address--;
							if (address < 0)
							{
								address = DataSize - 1;
							}
							counter++;
						}
						// No frame end found: report it and retry after 300 ms.
						if (!searchOn)
						{
							SetText("FrameStop:" + frameStop.ToString() + " not found - last entry:" + TimeCoordinate[DataAddress - 1].ToString());
							BlockAdddata.ReleaseMutex();
							Thread.Sleep(300);
							break;
						}

						// search the start of the frame
						counter = 0;
						frameBufferSize = 0;
						// Continues backwards, counting entries, until an unwritten slot (buffer
						// not yet wrapped) or a sample at or before frameStart. frameBufferSize
						// then counts the samples from start to stop inclusive: stopping three
						// steps back at a sample gives 4, and the correction below removes an
						// unwritten slot from the count.
						while (searchOn)
						{
							if (TimeCoordinate[address] == -1)
							{
								frameStartAddress = (address + 1) % DataSize;
								frameStart = TimeCoordinate[frameStartAddress];
								searchOff = true;
								searchOn = false;
								break;
							}
							if (TimeCoordinate[address] <= frameStart)
							{
								frameStartAddress = address;
								if (!antishutterActive)
								{
									frameStart = TimeCoordinate[frameStartAddress];
								}
								frameSpan = frameStop - frameStart;
								break;
							}
							if (counter > DataSize)
							{
								searchOn = false;
								break;
							}
							frameBufferSize++;
							address--;
							if (address < 0)
							{
								address = DataSize - 1;
							}
							counter++;
						}
						frameBufferSize++;
						if (!searchOn && !searchOff)
						{
							SetText("!SearchON && !SerachOFF_frameincomplete -> reduce div as a measure");
							BlockAdddata.ReleaseMutex();
							Thread.Sleep(300);
							break;
						}
						// Fewer than two samples cannot make a line. The base scale is doubled,
						// capped at 1 s/cm, and the frame is skipped.
						if (frameBufferSize < 2)
						{
							BlockAdddata.ReleaseMutex();
							if (currentTimeGraph.default_div_as_Value_per_cm < 1.0)
							{
								currentTimeGraph.default_div_as_Value_per_cm *= 2.0;
							}
							if (currentTimeGraph.default_div_as_Value_per_cm > 1.0)
							{
								currentTimeGraph.default_div_as_Value_per_cm = 1.0;
							}
							SetText("locFrameBufferSize < 2 ->incerase div X by 2");
							Thread.Sleep(500);
							break;
						}
						if (TimeCoordinate[address] == -1)
						{
							frameBufferSize--;
						}
						antishutterSample = 0;
						// Antishutter adds one extra point at now, carrying the newest values, so
						// the line reaches the right end of the frame.
						if (antishutterActive)
						{
							frameBufferSize++;
							antishutterSample = 1;
						}

						// copy the frame out of the ring buffer
						address = frameStartAddress;
						frameData = new double[frameBufferSize, NumberofGraphs];
						frameTime = new Int64[frameBufferSize];
						frameSnapshots = new string[frameBufferSize];
						for (counter = 0; counter < frameBufferSize - antishutterSample; counter++)
						{
							frameTime[counter] = TimeCoordinate[address];
							frameSnapshots[counter] = SnapshotIdentifiers[address];
							Buffer.BlockCopy(DataCoordinate, address * NumberofGraphs * sizeof(double), frameData, counter * NumberofGraphs * sizeof(double), NumberofGraphs * sizeof(double));
							address++;
							address %= DataSize;
						}
						// currentValues gets the newest row for the live value display, even while
						// held or scrolled.
						address = DataAddress - 1;
						if (address < 0)
						{
							address = DataSize - 1;
						}
						Buffer.BlockCopy(DataCoordinate, address * NumberofGraphs * sizeof(double), currentValues, 0, NumberofGraphs * sizeof(double));
						if (antishutterActive)
						{
							frameTime[counter] = nowTime;
							frameSnapshots[counter] = SnapshotIdentifiers[address];
							Buffer.BlockCopy(DataCoordinate, address * NumberofGraphs * sizeof(double), frameData, counter * NumberofGraphs * sizeof(double), NumberofGraphs * sizeof(double));
						}
						// Drawing uses only the copies, so producers can write again once the
						// buffer is released.
						BlockAdddata.ReleaseMutex();

						// scale the axes
						GraphModifierMutex.WaitOne();
						// The time axis covers frameStart to frameStop + fillupTime in ticks.
						// div_as_Value_per_cm becomes seconds per grid section: 20 s over 16
						// sections gives 1.25 s.
						currentTimeGraph.Int64PeakAmp_min = frameStart;
						currentTimeGraph.Int64PeakAmp_max = frameStop + fillupTime;
						currentTimeGraph.PeakAmp_min = frameStart;
						currentTimeGraph.PeakAmp_max = (double)frameStop + (double)fillupTime;
						currentTimeGraph.CalculatProjectionParameter(currentGraphDrawingArea.X, currentGraphDrawingArea.Right);
						currentTimeGraph.div_as_Value_per_cm = (currentTimeGraph.PeakAmp_max - currentTimeGraph.PeakAmp_min) / (CTicksto1Sec * (gridDivisionsX + 1));
						// The axes are rebuilt every frame: hidden, extremes at sentinels, and no
						// name or unit until a visible graph claims them.
						for (subCounter = 0; subCounter < NumberofOrdinateAxes; subCounter++)
						{
							currentOrdinateGraph[subCounter].Visible = false;
							currentOrdinateGraph[subCounter].PeakAmp_min = double.MaxValue;
							currentOrdinateGraph[subCounter].PeakAmp_max = double.MinValue;
							currentOrdinateGraph[subCounter].Unit = null;
							currentOrdinateGraph[subCounter].Name = null;
						}
						for (subCounter = 0; subCounter < NumberofGraphs; subCounter++)
						{
							Graph dataGraph = currentDataGraph[subCounter];
							if (!dataGraph.Visible)
							{
								continue;
							}
							// An axis takes the name of the first visible graph and joins
							// differing units with "/", so °C and % give "°C/%".
							Graph ordinate = currentOrdinateGraph[dataGraph.Assignment];
							ordinate.Visible = true;
							if (ordinate.Name == null)
							{
								ordinate.Name = dataGraph.Name;
							}
							if (ordinate.Unit == null)
							{
								ordinate.Unit = dataGraph.Unit;
							}
							else if (!ordinate.Unit.Contains(dataGraph.Unit))
							{
								ordinate.Unit = ordinate.Unit + "/" + dataGraph.Unit;
							}
							// Local and global graphs contribute their extremes within the frame;
							// a span under 2 is widened by 1 each way, so a constant 20.0 yields
							// 19..21. Global extremes only ever grow here. Full-range graphs
							// contribute only their hardware limits.
							switch (dataGraph.currentAutorangeMode)
							{
								case Graph.AutorangeMode.local:
								case Graph.AutorangeMode.global:
									dataGraph.PeakAmp_max = double.MinValue;
									dataGraph.PeakAmp_min = double.MaxValue;
									for (counter = 0; counter < frameBufferSize; counter++)
									{
										if (frameData[counter, subCounter] > dataGraph.PeakAmp_max)
										{
											dataGraph.PeakAmp_max = frameData[counter, subCounter];
										}
										if (frameData[counter, subCounter] < dataGraph.PeakAmp_min)
										{
											dataGraph.PeakAmp_min = frameData[counter, subCounter];
										}
									}
									if (dataGraph.PeakAmp_max - dataGraph.PeakAmp_min < 2.0)
									{
										dataGraph.PeakAmp_max++;
										dataGraph.PeakAmp_min--;
									}
									if (dataGraph.PeakAmp_max > ordinate.PeakAmp_max)
									{
										ordinate.PeakAmp_max = dataGraph.PeakAmp_max;
									}
									if (dataGraph.PeakAmp_min < ordinate.PeakAmp_min)
									{
										ordinate.PeakAmp_min = dataGraph.PeakAmp_min;
									}
									if (dataGraph.PeakAmp_max > ordinate.PeakAmp_max_Global)
									{
										ordinate.PeakAmp_max_Global = dataGraph.PeakAmp_max;
									}
									if (dataGraph.PeakAmp_min < ordinate.PeakAmp_min_Global)
									{
										ordinate.PeakAmp_min_Global = dataGraph.PeakAmp_min;
									}
									if (dataGraph.PeakAmp_max_Hardware > ordinate.PeakAmp_max_Hardware)
									{
										ordinate.PeakAmp_max_Hardware = dataGraph.PeakAmp_max_Hardware;
									}
									if (dataGraph.PeakAmp_min_Hardware < ordinate.PeakAmp_min_Hardware)
									{
										ordinate.PeakAmp_min_Hardware = dataGraph.PeakAmp_min_Hardware;
									}
									break;
								case Graph.AutorangeMode.full:
									if (dataGraph.PeakAmp_max_Hardware > ordinate.PeakAmp_max_Hardware)
									{
										ordinate.PeakAmp_max_Hardware = dataGraph.PeakAmp_max_Hardware;
									}
									if (dataGraph.PeakAmp_min_Hardware < ordinate.PeakAmp_min_Hardware)
									{
										ordinate.PeakAmp_min_Hardware = dataGraph.PeakAmp_min_Hardware;
									}
									break;
							}
							// A graph without data, whose minimum is still above its maximum,
							// falls back to 0..1000.
							if (dataGraph.PeakAmp_min > dataGraph.PeakAmp_max)
							{
								dataGraph.PeakAmp_min = 0.0;
								dataGraph.PeakAmp_max = 1000.0;
							}
						}
						// Per axis mode: none uses the frozen defaults; local adopts this frame's
						// extremes as defaults, keeping the old ones when no graph contributed;
						// global and full use their collected extremes. Every mode adds 10 %
						// margins, and none and local also apply the zoom and scroll offsets. Each
						// graph on the axis gets the axis range, so they share one scale.
						for (subCounter = 0; subCounter < NumberofOrdinateAxes; subCounter++)
						{
							Graph ordinate = currentOrdinateGraph[subCounter];
							switch (ordinate.currentAutorangeMode)
							{
								case Graph.AutorangeMode.none:
									ordinate.PeakAmp_min = ordinate.PeakAmp_min_default;
									ordinate.PeakAmp_max = ordinate.PeakAmp_max_default;
									span = ordinate.PeakAmp_max - ordinate.PeakAmp_min;
									ordinate.PeakAmp_max += span * 0.1;
									ordinate.PeakAmp_max += ordinate.ZoomOffset;
									ordinate.PeakAmp_max += ordinate.ScrollbarOffset;
									ordinate.PeakAmp_min -= span * 0.1;
									ordinate.PeakAmp_min -= ordinate.ZoomOffset;
									ordinate.PeakAmp_min += ordinate.ScrollbarOffset;
									for (counter = 0; counter < NumberofGraphs; counter++)
									{
										if (currentDataGraph[counter].Assignment == subCounter)
										{
											currentDataGraph[counter].currentAutorangeMode = Graph.AutorangeMode.none;
											currentDataGraph[counter].PeakAmp_min = ordinate.PeakAmp_min;
											currentDataGraph[counter].PeakAmp_max = ordinate.PeakAmp_max;
										}
									}
									break;
								case Graph.AutorangeMode.local:
									if (ordinate.PeakAmp_min < ordinate.PeakAmp_max)
									{
										ordinate.PeakAmp_min_default = ordinate.PeakAmp_min;
										ordinate.PeakAmp_max_default = ordinate.PeakAmp_max;
									}
									else
									{
										ordinate.PeakAmp_min = ordinate.PeakAmp_min_default;
										ordinate.PeakAmp_max = ordinate.PeakAmp_max_default;
									}
									span = ordinate.PeakAmp_max - ordinate.PeakAmp_min;
									ordinate.PeakAmp_max += span * 0.1;
									ordinate.PeakAmp_max += ordinate.ZoomOffset;
									ordinate.PeakAmp_max += ordinate.ScrollbarOffset;
									ordinate.PeakAmp_min -= span * 0.1;
									ordinate.PeakAmp_min -= ordinate.ZoomOffset;
									ordinate.PeakAmp_min += ordinate.ScrollbarOffset;
									for (counter = 0; counter < NumberofGraphs; counter++)
									{
										if (currentDataGraph[counter].Assignment == subCounter)
										{
											currentDataGraph[counter].currentAutorangeMode = currentDataGraph[counter].defaultAutorangeMode;
											currentDataGraph[counter].PeakAmp_min = ordinate.PeakAmp_min;
											currentDataGraph[counter].PeakAmp_max = ordinate.PeakAmp_max;
										}
									}
									break;
								case Graph.AutorangeMode.global:
									span = ordinate.PeakAmp_max_Global - ordinate.PeakAmp_min_Global;
									ordinate.PeakAmp_min = ordinate.PeakAmp_min_Global - 0.1 * span;
									ordinate.PeakAmp_max = ordinate.PeakAmp_max_Global + 0.1 * span;
									ordinate.PeakAmp_min_default = ordinate.PeakAmp_min;
									ordinate.PeakAmp_max_default = ordinate.PeakAmp_max;
									for (counter = 0; counter < NumberofGraphs; counter++)
									{
										if (currentDataGraph[counter].Assignment == subCounter)
										{
											currentDataGraph[counter].currentAutorangeMode = Graph.AutorangeMode.global;
											currentDataGraph[counter].PeakAmp_min = ordinate.PeakAmp_min;
											currentDataGraph[counter].PeakAmp_max = ordinate.PeakAmp_max;
										}
									}
									break;
								case Graph.AutorangeMode.full:
									span = ordinate.PeakAmp_max_Hardware - ordinate.PeakAmp_min_Hardware;
									ordinate.PeakAmp_min = ordinate.PeakAmp_min_Hardware - 0.1 * span;
									ordinate.PeakAmp_max = ordinate.PeakAmp_max_Hardware + 0.1 * span;
									ordinate.PeakAmp_min_default = ordinate.PeakAmp_min;
									ordinate.PeakAmp_max_default = ordinate.PeakAmp_max;
									for (counter = 0; counter < NumberofGraphs; counter++)
									{
										if (currentDataGraph[counter].Assignment == subCounter)
										{
											currentDataGraph[counter].currentAutorangeMode = Graph.AutorangeMode.full;
											currentDataGraph[counter].PeakAmp_min = ordinate.PeakAmp_min;
											currentDataGraph[counter].PeakAmp_max = ordinate.PeakAmp_max;
										}
									}
									break;
							}
							// The same 0..1000 fallback applies to an axis without data.
							if (ordinate.PeakAmp_min > ordinate.PeakAmp_max)
							{
								ordinate.PeakAmp_min = 0.0;
								ordinate.PeakAmp_max = 1000.0;
							}
							if (ordinate.Unit == null)
							{
								ordinate.Unit = " ";
							}
							if (ordinate.Name == null)
							{
								ordinate.Name = " ";
							}
						}
						// Projections are recomputed for the new ranges: values map from Bottom
						// for the minimum to Y for the maximum, over gridDivisionsY + 1 sections.
						for (subCounter = 0; subCounter < NumberofGraphs; subCounter++)
						{
							currentDataGraph[subCounter].CalculatProjectionParameter(currentGraphDrawingArea.Bottom, currentGraphDrawingArea.Y);
							currentDataGraph[subCounter].div_as_Value_per_cm = (currentDataGraph[subCounter].PeakAmp_max - currentDataGraph[subCounter].PeakAmp_min) / (gridDivisionsY + 1);
						}
						for (subCounter = 0; subCounter < NumberofOrdinateAxes; subCounter++)
						{
							currentOrdinateGraph[subCounter].CalculatProjectionParameter(currentGraphDrawingArea.Bottom, currentGraphDrawingArea.Y);
							currentOrdinateGraph[subCounter].div_as_Value_per_cm = (currentOrdinateGraph[subCounter].PeakAmp_max - currentOrdinateGraph[subCounter].PeakAmp_min) / (gridDivisionsY + 1);
						}
						GraphModifierMutex.ReleaseMutex();

						// draw the graphs
						screenGraphics.FillRectangle(backgroundBrush, 0, 0, screenWidth, screenHeight);
						// Each visible graph becomes one polyline.
						for (counter = 0; counter < NumberofGraphs; counter++)
						{
							Graph dataGraph = currentDataGraph[counter];
							if (!dataGraph.Visible)
							{
								continue;
							}
							// For the snapshot graph, y is computed for every sample, because the
							// icons need it even where samples share a pixel column.
							bool isSnapshotGraph = (counter == SnapshotasignedtothisGraph);
							collapsing = false;
							collapseMax = dataGraph.PeakAmp_min;
							collapseMin = dataGraph.PeakAmp_max;
							collapseX = 0;
							points = new Point[frameBufferSize * 2];
							pointCount = 0;
							for (subCounter = 0; subCounter < frameBufferSize - 1; subCounter++)
							{
								clippedStart = false;
								clippedEnd = false;
								x1 = currentTimeGraph.GetProjection((double)frameTime[subCounter]);
								x2 = currentTimeGraph.GetProjection((double)frameTime[subCounter + 1]);
								if (isSnapshotGraph || x1 != x2)
								{
									y1 = dataGraph.GetProjection(frameData[subCounter, counter], ref clippedStart);
									y2 = dataGraph.GetProjection(frameData[subCounter + 1, counter], ref clippedEnd);
								}
								// A sample with a snapshot identifier gets either its loaded image
								// position or a 20 px icon; clicks and double clicks on it are
								// handled here.
								if (isSnapshotGraph && frameSnapshots[subCounter] != null && !clippedStart)
								{
									foundSnapshot = -1;
									freeSnapshot = -1;
									for (snapshotCounter = 0; snapshotCounter < NumberofVideoSnaphots; snapshotCounter++)
									{
										// A slot with OverwriteRequest is free, and the first free
										// one is kept for a new load; a slot with the same
										// timestamp holds this sample's image.
										if (currentVideosnapshot[snapshotCounter].OverwriteRequest && freeSnapshot == -1)
										{
											freeSnapshot = snapshotCounter;
										}
										if (currentVideosnapshot[snapshotCounter].TimeStamp == frameTime[subCounter])
										{
											foundSnapshot = snapshotCounter;
										}
									}
									if (foundSnapshot != -1 && currentVideosnapshot[foundSnapshot].isVisible)
									{
										// An image that would reach below the graph's ScreenMin is
										// placed above the point and marked flippedView.
										if (y1 + snapshotSize > dataGraph.ScreenMin)
										{
											currentVideosnapshot[foundSnapshot].flippedView = true;
											snapshotRect = new Rectangle(x1, y1 - snapshotSize, snapshotSize, snapshotSize + snapshotSize / 5);
										}
										else
										{
											currentVideosnapshot[foundSnapshot].flippedView = false;
											snapshotRect = new Rectangle(x1, y1, snapshotSize, snapshotSize);
										}
										currentVideosnapshot[foundSnapshot].currentScreenX = x1;
										currentVideosnapshot[foundSnapshot].currentScreenY = y1;
									}
									else
									{
										snapshotRect = new Rectangle(x1, y1, 20, 20);
										screenGraphics.DrawImage(Resource.Snapshot01, snapshotRect);
									}
									// A click on an icon without an image takes a free slot and
									// switches to LoadSnapshotRequest, which loads it on the next
									// pass. A click on one with an image toggles its visibility.
									// The click is used up here, so it does not also open the info
									// box.
									if (mouseClick && snapshotRect.Contains(clickPoint))
									{
										mouseClick = false;
										showInfoBox = false;
										if (freeSnapshot != -1 && foundSnapshot == -1)
										{
											snapshotsShown = true;
											currentVideosnapshot[freeSnapshot].Identifier = frameSnapshots[subCounter];
											currentVideosnapshot[freeSnapshot].TimeStamp = frameTime[subCounter];
											currentVideosnapshot[freeSnapshot].isVisible = true;
											currentVideosnapshot[freeSnapshot].LoadRequest = true;
											currentVideosnapshot[freeSnapshot].OverwriteRequest = false;
											currentVideosnapshot[freeSnapshot].Assigned_to_Graph_No = counter;
											currentDiagramState = DiagramStates.LoadSnapshotRequest;
										}
										if (foundSnapshot != -1)
										{
											if (currentVideosnapshot[foundSnapshot].isVisible)
											{
												currentVideosnapshot[foundSnapshot].isVisible = false;
												currentVideosnapshot[foundSnapshot].currentScreenX = -1;
												currentVideosnapshot[foundSnapshot].currentScreenY = -1;
											}
											else
											{
												currentVideosnapshot[foundSnapshot].isVisible = true;
												currentVideosnapshot[foundSnapshot].currentScreenX = x1;
												currentVideosnapshot[foundSnapshot].currentScreenY = y1;
											}
										}
									}
									// A double click on a loaded image requests the external
									// viewer.
									if (mouseDoubleClick && currentDiagramState == DiagramStates.ProcessFrames && snapshotRect.Contains(clickPoint) && foundSnapshot != -1)
									{
										currentVideosnapshot[foundSnapshot].isVisible = true;
										currentVideosnapshot[foundSnapshot].RequestExternalViewer = true;
										currentVideosnapshot[foundSnapshot].currentScreenX = x1;
										currentVideosnapshot[foundSnapshot].currentScreenY = y1;
										currentDiagramState = DiagramStates.ExternViewerRequest;
									}
								}
								// Samples in different pixel columns add a segment. Samples
								// sharing a column are collected and later drawn as one vertical
								// segment from their minimum to their maximum.
								if (x1 != x2)
								{
									if (collapsing)
									{
										// samples sharing one pixel column are drawn as a vertical line
										if (collapseMin < collapseMax)
										{
											yMin = dataGraph.GetProjection(collapseMin, ref clippedStart);
											yMax = dataGraph.GetProjection(collapseMax, ref clippedEnd);
											if (yMin != yMax)
											{
												points[pointCount] = new Point(collapseX, yMin);
												pointCount++;
												points[pointCount] = new Point(collapseX, yMax);
												pointCount++;
											}
										}
										// Start values are swapped so that the first sample of the
										// next run replaces them.
										collapseMax = dataGraph.PeakAmp_min;
										collapseMin = dataGraph.PeakAmp_max;
										collapsing = false;
									}
									points[pointCount] = new Point(x1, y1);
									pointCount++;
									points[pointCount] = new Point(x2, y2);
									pointCount++;
								}
								else
								{
									if (!collapsing)
									{
										collapseX = x1;
									}
									if (frameData[subCounter, counter] < collapseMin)
									{
										collapseMin = frameData[subCounter, counter];
									}
									if (frameData[subCounter, counter] > collapseMax)
									{
										collapseMax = frameData[subCounter, counter];
									}
									if (frameData[subCounter + 1, counter] < collapseMin)
									{
										collapseMin = frameData[subCounter + 1, counter];
									}
									if (frameData[subCounter + 1, counter] > collapseMax)
									{
										collapseMax = frameData[subCounter + 1, counter];
									}
									collapsing = true;
								}
							}
							// points was sized 2·frameBufferSize. A flush adds four points, but it
							// always follows at least one collapsed step that added none, so the
							// count never exceeds that size.
							drawPoints = new Point[pointCount];
							Array.Copy(points, drawPoints, pointCount);
							if (drawPoints.Length > 1)
							{
								screenGraphics.DrawLines(dataGraph.GraphPen, drawPoints);
							}
						}

						// margins and axes
						screenGraphics.FillRectangle(marginBrush, 0, currentGraphDrawingArea.Bottom - 1, pictureBox1.Width, pictureBox1.Height);
						screenGraphics.FillRectangle(marginBrush, 0, 0, pictureBox1.Width, currentGraphDrawingArea.Y + 2);
						if (antishutterActive)
						{
							screenGraphics.FillRectangle(marginBrush, 0, 0, currentGraphDrawingArea.X, pictureBox1.Height);
							screenGraphics.FillRectangle(marginBrush, currentGraphDrawingArea.Right, 0, pictureBox1.Width, pictureBox1.Height);
						}
						screenGraphics.DrawLine(axisPen, currentGraphDrawingArea.X, currentGraphDrawingArea.Bottom, currentGraphDrawingArea.Right, currentGraphDrawingArea.Bottom);
						screenGraphics.DrawLine(axisPen, currentGraphDrawingArea.X, currentGraphDrawingArea.Y, currentGraphDrawingArea.X, currentGraphDrawingArea.Bottom);
						screenGraphics.DrawLine(axisPen, currentGraphDrawingArea.Right, currentGraphDrawingArea.Y, currentGraphDrawingArea.Right, currentGraphDrawingArea.Bottom);

						// time axis
						textSize = TextRenderer.MeasureText(currentTimeGraph.Unit, currentTimeGraph.UnitFont);
						// Unit at the right end of the time axis; a size is set to zero when the
						// area is too small, so the position stays inside the bitmap.
						if (currentGraphDrawingArea.Right - textSize.Width < 0)
						{
							textSize.Width = 0;
						}
						if (currentGraphDrawingArea.Bottom - textSize.Height < 0)
						{
							textSize.Height = 0;
						}
						screenGraphics.DrawString(currentTimeGraph.Unit, currentTimeGraph.UnitFont, currentTimeGraph.Labelbrush, (float)(currentGraphDrawingArea.Right - textSize.Width), (float)((currentGraphDrawingArea.Bottom - textSize.Height) * 98 / 100));
						// Leftmost label: the frame start in seconds since StartTime.
						label = (currentTimeGraph.PeakAmp_min / CTicksto1Sec).ToString(timeFormatString);
						textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
						if (currentGraphDrawingArea.Height - textSize.Height < 0)
						{
							textSize.Height = 0;
						}
						screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)(currentGraphDrawingArea.X - textSize.Width / 2), (float)(currentGraphDrawingArea.Bottom * 101 / 100));
						previousLabels[0] = label;
						subCounter = 1;
						// One dashed line and one label per grid position; each label is the start
						// plus the section size times the index.
						for (counter = currentGraphDrawingArea.X + gridSpacingX; counter < currentGraphDrawingArea.Right - gridRemainderX; counter += gridSpacingX)
						{
							screenGraphics.DrawLine(gridPen, counter, currentGraphDrawingArea.Y, counter, currentGraphDrawingArea.Bottom);
							label = (currentTimeGraph.PeakAmp_min / CTicksto1Sec + currentTimeGraph.div_as_Value_per_cm * subCounter).ToString(timeFormatString);
							textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)(counter - textSize.Width / 2), (float)(currentGraphDrawingArea.Bottom * 101 / 100));
							// At the fourth line the decimals adapt. If the label repeats one of
							// the first three, a decimal is added; with two or more decimals, if
							// the second-last character differs across all five labels, one
							// decimal is removed. Four decimals switch to wide labels and a single
							// decimal switches back, each time re-running Init to change the grid
							// spacing.
							if (subCounter == 4)
							{
								// adapt the number of decimals to the zoom level
								if (previousLabels[0].Equals(label))
								{
									timeFormatString += "0";
								}
								else if (previousLabels[1].Equals(label))
								{
									timeFormatString += "0";
								}
								else if (previousLabels[2].Equals(label))
								{
									timeFormatString += "0";
								}
								if (timeFormatString.Length > 3)
								{
									labelLength = label.Length;
									if (previousLabels[0].Length == labelLength && previousLabels[1].Length == labelLength && previousLabels[2].Length == labelLength && previousLabels[3].Length == labelLength)
									{
										if (label.Contains(",") || label.Contains("."))
										{
											if (previousLabels[0][labelLength - 2] != previousLabels[1][labelLength - 2] && previousLabels[1][labelLength - 2] != previousLabels[2][labelLength - 2] && previousLabels[2][labelLength - 2] != previousLabels[3][labelLength - 2] && previousLabels[3][labelLength - 2] != label[labelLength - 2])
											{
												timeFormatString = timeFormatString.Substring(0, timeFormatString.Length - 1);
											}
										}
									}
								}
								if (!wideLabels && timeFormatString.Length > 5)
								{
									wideLabels = true;
									currentDiagramState = DiagramStates.Init;
								}
								if (wideLabels && timeFormatString.Length < 4)
								{
									wideLabels = false;
									currentDiagramState = DiagramStates.Init;
								}
							}
							if (subCounter < labelHistory)
							{
								previousLabels[subCounter] = label;
							}
							subCounter++;
						}
						// Last label, placed where the loop stopped.
						label = (currentTimeGraph.PeakAmp_min / CTicksto1Sec + currentTimeGraph.div_as_Value_per_cm * subCounter).ToString("0.0");
						textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
						if (currentGraphDrawingArea.Height - textSize.Height < 0)
						{
							textSize.Height = 0;
						}
						screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)(counter - textSize.Width / 2), (float)(currentGraphDrawingArea.Bottom * 101 / 100));

						// value axes
						Graph leftAxis = currentOrdinateGraph[0];
						Graph rightAxis = currentOrdinateGraph[1];
						// Each visible value axis gets its unit at the top and its minimum at the
						// bottom.
						if (leftAxis.Visible)
						{
							textSize = TextRenderer.MeasureText(leftAxis.Unit, leftAxis.UnitFont);
							if (currentGraphDrawingArea.Width - textSize.Width < 0)
							{
								textSize.Width = 0;
							}
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(leftAxis.Unit, leftAxis.UnitFont, currentDataGraph[0].Labelbrush, (float)(currentGraphDrawingArea.X * 105 / 100), (float)(currentGraphDrawingArea.Y * 105 / 100));
							textSize = TextRenderer.MeasureText(leftAxis.PeakAmp_min.ToString("0.0"), leftAxis.NumberFont);
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(leftAxis.PeakAmp_min.ToString("0.0"), leftAxis.NumberFont, leftAxis.Labelbrush, (float)(currentGraphDrawingArea.X - textSize.Width), (float)(currentGraphDrawingArea.Bottom - textSize.Height));
						}
						if (rightAxis.Visible)
						{
							textSize = TextRenderer.MeasureText(rightAxis.Unit, rightAxis.UnitFont);
							if (currentGraphDrawingArea.Width - textSize.Width < 0)
							{
								textSize.Width = 0;
							}
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(rightAxis.Unit, rightAxis.UnitFont, rightAxis.Labelbrush, (float)(currentGraphDrawingArea.Right - textSize.Width), (float)(currentGraphDrawingArea.Y * 105 / 100));
							textSize = TextRenderer.MeasureText(rightAxis.PeakAmp_min.ToString("0.0"), rightAxis.NumberFont);
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(rightAxis.PeakAmp_min.ToString("0.0"), rightAxis.NumberFont, rightAxis.Labelbrush, (float)currentGraphDrawingArea.Right, (float)(currentGraphDrawingArea.Bottom - textSize.Height));
						}
						// The inner grid lines follow the left axis. The right axis draws its own
						// lines only when the left one is hidden; otherwise its labels sit at the
						// left axis' line heights, which match because both use gridDivisionsY + 1
						// sections.
						for (counter = 1; counter < gridDivisionsY + 1; counter++)
						{
							if (leftAxis.Visible)
							{
								screenGraphics.DrawLine(gridPen, currentGraphDrawingArea.X, leftAxis.GetProjection(leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter), currentGraphDrawingArea.Right, leftAxis.GetProjection(leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter));
								label = (leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter).ToString("0.0");
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								if (currentGraphDrawingArea.Height - textSize.Height < 0)
								{
									textSize.Height = 0;
								}
								screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)(currentGraphDrawingArea.X - textSize.Width), (float)(leftAxis.GetProjection(leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter) - textSize.Height / 2));
							}
							if (rightAxis.Visible)
							{
								label = (rightAxis.PeakAmp_min + rightAxis.div_as_Value_per_cm * counter).ToString("0.0");
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								if (currentGraphDrawingArea.Height - textSize.Height < 0)
								{
									textSize.Height = 0;
								}
								if (!leftAxis.Visible)
								{
									screenGraphics.DrawLine(gridPen, currentGraphDrawingArea.X, rightAxis.GetProjection(rightAxis.PeakAmp_min + rightAxis.div_as_Value_per_cm * counter), currentGraphDrawingArea.Right, rightAxis.GetProjection(rightAxis.PeakAmp_min + rightAxis.div_as_Value_per_cm * counter));
									screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)currentGraphDrawingArea.Right, (float)(rightAxis.GetProjection(rightAxis.PeakAmp_min + rightAxis.div_as_Value_per_cm * counter) - textSize.Height / 2));
								}
								else
								{
									screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)currentGraphDrawingArea.Right, (float)(leftAxis.GetProjection(leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter) - textSize.Height / 2));
								}
							}
						}
						// Top labels use the counter value the loop left, gridDivisionsY + 1.
						if (leftAxis.Visible)
						{
							label = (leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter).ToString("0.0");
							textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)(currentGraphDrawingArea.X - textSize.Width), (float)(leftAxis.GetProjection(leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter) - textSize.Height / 2));
						}
						if (rightAxis.Visible)
						{
							label = (rightAxis.PeakAmp_min + rightAxis.div_as_Value_per_cm * counter).ToString("0.0");
							textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
							if (currentGraphDrawingArea.Height - textSize.Height < 0)
							{
								textSize.Height = 0;
							}
							screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)currentGraphDrawingArea.Right, (float)(leftAxis.GetProjection(leftAxis.PeakAmp_min + leftAxis.div_as_Value_per_cm * counter) - textSize.Height / 2));
						}

						// snapshot images
						if (snapshotsShown)
						{
							// Images whose sample lies inside the buffer are drawn at the position
							// stored while the lines were drawn, and the position is then cleared,
							// so an image whose sample scrolled out of view is not drawn. Slots
							// whose sample left the buffer are released.
							for (counter = 0; counter < NumberofVideoSnaphots; counter++)
							{
								if (currentVideosnapshot[counter].TimeStamp > oldestTime && currentVideosnapshot[counter].TimeStamp < newestTime)
								{
									if (currentVideosnapshot[counter].isVisible && currentVideosnapshot[counter].currentScreenX != -1 && currentVideosnapshot[counter].currentScreenY != -1)
									{
										if (currentVideosnapshot[counter].flippedView)
										{
											snapshotArea = new Rectangle(currentVideosnapshot[counter].currentScreenX, currentVideosnapshot[counter].currentScreenY - snapshotSize, snapshotSize, snapshotSize);
										}
										else
										{
											snapshotArea = new Rectangle(currentVideosnapshot[counter].currentScreenX, currentVideosnapshot[counter].currentScreenY, snapshotSize, snapshotSize);
										}
										if (currentVideosnapshot[counter].TheVideoSnapshot != null)
										{
											screenGraphics.DrawImage(currentVideosnapshot[counter].TheVideoSnapshot, snapshotArea);
										}
										currentVideosnapshot[counter].currentScreenX = -1;
										currentVideosnapshot[counter].currentScreenY = -1;
									}
								}
								else if (!currentVideosnapshot[counter].OverwriteRequest)
								{
									currentVideosnapshot[counter].ExecuteOverwriteRequest();
								}
							}
						}
						// A click that no snapshot used toggles the info box at that point.
						if (mouseClick)
						{
							showInfoBox = !showInfoBox;
							mouseClick = false;
						}
						if (mouseDoubleClick)
						{
							mouseDoubleClick = false;
						}

						// value box at the clicked position
						if (showInfoBox)
						{
							// The box shows the first sample after the clicked time: the date, the
							// clock time with four decimals of seconds, the seconds since start
							// and each visible value. It is measured in one pass and drawn in a
							// second; a click outside the stored time range closes it.
							infoHeight = 0;
							infoWidth = 0;
							help = (Int64)currentTimeGraph.ReverseProjection(clickPoint.X);
							if (help > oldestTime && help < newestTime)
							{
								for (counter = 0; counter < frameBufferSize; counter++)
								{
									if (frameTime[counter] > help)
									{
										help = frameTime[counter];
										subCounter = counter;
										break;
									}
								}
								label = DateTime.Now.ToShortDateString();
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								infoHeight += textSize.Height + 2;
								// Ticks / 10 / 1e6 gives seconds; % 1.0 keeps the fraction, and
								// Substring(1) drops the leading 0, so 0.2346 becomes ".2346".
								label = new DateTime(help + StartTime).ToLongTimeString() + ((((double)frameTime[subCounter] + (double)StartTime) / 10.0 / 1e6) % 1.0).ToString("0.0000").Substring(1);
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								infoHeight += textSize.Height + 2;
								infoWidth = Math.Max(infoWidth, textSize.Width);
								label = Math.Floor(new TimeSpan(help).TotalSeconds).ToString() + (frameTime[subCounter] / 10.0 / 1e6 % 1.0).ToString("0.0000").Substring(1) + " " + loc_seconds_string;
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								infoHeight += textSize.Height + 2;
								infoWidth = Math.Max(infoWidth, textSize.Width);
								for (counter = 0; counter < NumberofGraphs; counter++)
								{
									if (currentDataGraph[counter].Visible)
									{
										label = currentDataGraph[counter].Name + " " + frameData[subCounter, counter].ToString("0.0");
										textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
										infoHeight += textSize.Height + 2;
										infoWidth = Math.Max(infoWidth, textSize.Width);
									}
								}
								screenGraphics.FillRectangle(Brushes.LightGoldenrodYellow, clickPoint.X, clickPoint.Y, infoWidth, infoHeight);
								screenGraphics.DrawRectangle(infoPen, clickPoint.X, clickPoint.Y, infoWidth, infoHeight);
								screenGraphics.DrawLine(infoPen, clickPoint.X, currentGraphDrawingArea.Y, clickPoint.X, currentGraphDrawingArea.Bottom);
								infoHeight = 0;
								infoWidth = 0;
								label = DateTime.Now.ToShortDateString();
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								infoHeight += textSize.Height + 2;
								infoWidth = Math.Max(infoWidth, textSize.Width);
								screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, clickPoint);
								label = new DateTime(help + StartTime).ToLongTimeString() + ((((double)frameTime[subCounter] + (double)StartTime) / 10.0 / 1e6) % 1.0).ToString("0.0000").Substring(1);
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)clickPoint.X, (float)(clickPoint.Y + infoHeight));
								infoHeight += textSize.Height + 2;
								infoWidth = Math.Max(infoWidth, textSize.Width);
								label = Math.Floor(new TimeSpan(help).TotalSeconds).ToString() + (frameTime[subCounter] / 10.0 / 1e6 % 1.0).ToString("0.0000").Substring(1) + " " + loc_seconds_string;
								textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
								screenGraphics.DrawString(label, currentTimeGraph.NumberFont, currentTimeGraph.Labelbrush, (float)clickPoint.X, (float)(clickPoint.Y + infoHeight));
								infoHeight += textSize.Height + 2;
								infoWidth = Math.Max(infoWidth, textSize.Width);
								for (counter = 0; counter < NumberofGraphs; counter++)
								{
									if (currentDataGraph[counter].Visible)
									{
										label = currentDataGraph[counter].Name + " " + frameData[subCounter, counter].ToString("0.0");
										screenGraphics.DrawString(label, currentDataGraph[counter].NumberFont, currentDataGraph[counter].GraphPen.Brush, (float)clickPoint.X, (float)(clickPoint.Y + infoHeight));
										textSize = TextRenderer.MeasureText(label, currentTimeGraph.NumberFont);
										infoHeight += textSize.Height + 2;
										infoWidth = Math.Max(infoWidth, textSize.Width);
									}
								}
							}
							else
							{
								showInfoBox = false;
							}
						}
						// Trigger line at TriggerlineAmp on the snapshot graph's scale.
						if (showTriggerline)
						{
							counter = currentDataGraph[SnapshotasignedtothisGraph].GetProjection(currentDataGraph[SnapshotasignedtothisGraph].TriggerlineAmp);
							screenGraphics.DrawLine(infoPen, currentGraphDrawingArea.X, counter, currentGraphDrawingArea.Right, counter);
						}
						// Peak threshold line on the scale of the counted graph.
						if (peakDetectorOn && PeakDetector_showTriggerline)
						{
							counter = currentDataGraph[PeakDetector_graphindex].GetProjection(PeakDetector_threshold);
							screenGraphics.DrawLine(peakPen, currentGraphDrawingArea.X, counter, currentGraphDrawingArea.Right, counter);
						}
						// frameCount drives the antishutter step every tenth frame.
						frameCount++;
						// Hands the bitmap to the UI thread; Invoke waits until the picture box
						// has taken it.
						SetPictureBox(currentScreen, sampleTime, currentValues, peaksPerSecond);
						// The full-buffer message from AddData is sent once, from this thread.
						if (RingBufferFullMessage)
						{
							RingBufferFullMessage = false;
							CommandToMainForm(MainMessageRingbufferFull, new UInt32[1], "");
						}
						// After a normal frame, the peak counter runs next when it is enabled, and
						// every 30th frame the scrollbars are updated.
						if (currentDiagramState == DiagramStates.ProcessFrames)
						{
							if (peakDetectorOn)
							{
								currentDiagramState = DiagramStates.ProcessPeaksperseconds;
							}
							frameCounter++;
							if (frameCounter % scrollbarUpdateInterval == 0)
							{
								currentDiagramState = DiagramStates.UpdateTimeScrollbar;
							}
						}
						Thread.Sleep(30);
						break;
					}

					// Counts peaks of one signal in the window from the last check, or from the
					// oldest sample, up to now. Every path returns to ProcessFrames.
					case DiagramStates.ProcessPeaksperseconds:
						currentDiagramState = DiagramStates.ProcessFrames;
						frameStartAddress = 0;
						frameStopAddress = 0;
						searchOn = true;
						searchOff = false;
						BlockAdddata.WaitOne();
						nowTime = DateTime.Now.Ticks - StartTime;
						address = DataAddress - 1;
						if (address < 0)
						{
							address = DataSize - 1;
						}
						if (TimeCoordinate[address] == -1)
						{
							BlockAdddata.ReleaseMutex();
							Thread.Sleep(30);
							break;
						}
						newestTime = TimeCoordinate[address];
						newestAddress = address;
						oldestTime = TimeCoordinate[0];
						oldestAddress = 0;
						if (TimeCoordinate[DataAddress] != -1)
						{
							oldestTime = TimeCoordinate[DataAddress];
							oldestAddress = DataAddress;
						}
						// The window ends now and is later snapped to the newest sample.
						frameStop = nowTime;
						if (lastPeakCheck == 0)
						{
							frameStart = oldestTime;
						}
						else
						{
							frameStart = lastPeakCheck;
						}
						// The window must span at least peakCheckSeconds; otherwise it is tried
						// again after the next frame.
						if (frameStop - frameStart < peakCheckSeconds * CTicksto1Sec)
						{
							BlockAdddata.ReleaseMutex();
							break;
						}
						// Same backward searches as for the display frame, without zoom or
						// antishutter.
						counter = 0;
						while (searchOn)
						{
							if (TimeCoordinate[address] <= frameStop)
							{
								if (TimeCoordinate[address] != -1)
								{
									frameStopAddress = address;
									frameStop = TimeCoordinate[address];
									break;
								}
								if (counter > 10)
								{
									searchOn = false;
									break;
								}
							}
							if (counter > DataSize)
							{
								searchOn = false;
								break;
							}
							address--;
							if (address < 0)
							{
								address = DataSize - 1;
							}
							counter++;
						}
						if (!searchOn)
						{
							SetText("PeakDetector: FrameStop:" + frameStop.ToString() + " not found - last entry:" + TimeCoordinate[DataAddress - 1].ToString());
							BlockAdddata.ReleaseMutex();
							break;
						}
						counter = 0;
						frameBufferSize = 0;
						while (searchOn)
						{
							if (TimeCoordinate[address] == -1)
							{
								frameStartAddress = (address + 1) % DataSize;
								searchOff = true;
								searchOn = false;
								break;
							}
							if (TimeCoordinate[address] <= frameStart)
							{
								frameStartAddress = address;
								break;
							}
							if (counter > DataSize)
							{
								searchOn = false;
								break;
							}
							frameBufferSize++;
							address--;
							if (address < 0)
							{
								address = DataSize - 1;
							}
							counter++;
						}
						frameBufferSize++;
						if ((!searchOn && !searchOff) || frameBufferSize < 2)
						{
							BlockAdddata.ReleaseMutex();
							break;
						}
						if (TimeCoordinate[address] == -1)
						{
							frameBufferSize--;
						}
						address = frameStartAddress;
						frameData = new double[frameBufferSize, NumberofGraphs];
						frameTime = new Int64[frameBufferSize];
						frameSnapshots = new string[frameBufferSize];
						for (counter = 0; counter < frameBufferSize; counter++)
						{
							frameTime[counter] = TimeCoordinate[address];
							frameSnapshots[counter] = SnapshotIdentifiers[address];
							Buffer.BlockCopy(DataCoordinate, address * NumberofGraphs * sizeof(double), frameData, counter * NumberofGraphs * sizeof(double), NumberofGraphs * sizeof(double));
							address++;
							address %= DataSize;
						}
						address = DataAddress - 1;
						if (address < 0)
						{
							address = DataSize - 1;
						}
						// Interval covered: from the window's first sample to the newest sample.
						peakInterval = TimeCoordinate[address] - TimeCoordinate[frameStartAddress];
						Buffer.BlockCopy(DataCoordinate, address * NumberofGraphs * sizeof(double), currentValues, 0, NumberofGraphs * sizeof(double));
						BlockAdddata.ReleaseMutex();

						// A peak is counted when the signal, after rising above the threshold,
						// falls below threshold - hysteresis. With threshold 50 and hysteresis 5,
						// the samples 40, 55, 52, 44, 60, 46 count one peak: 55 arms, 44 counts,
						// 60 arms again, and 46 stays above 45.
						peakCount = 0;
						PeakDetector_ParameterAccess.WaitOne();
						aboveThreshold = false;
						for (counter = 0; counter < frameBufferSize; counter++)
						{
							if (!aboveThreshold)
							{
								if (frameData[counter, PeakDetector_graphindex] > PeakDetector_threshold)
								{
									aboveThreshold = true;
								}
							}
							else if (frameData[counter, PeakDetector_graphindex] < PeakDetector_threshold - PeakDetector_hysteresis)
							{
								aboveThreshold = false;
								peakCount++;
							}
						}
						PeakDetector_ParameterAccess.ReleaseMutex();
						// Peaks per second = count / seconds; a zero interval gives Infinity or
						// NaN, since this is double division.
						Checkdelta_t = peakInterval / (double)CTicksto1Sec;
						peaksPerSecond = peakCount / Checkdelta_t;
						SetText("PeakCounter" + peakCount.ToString() + " PPS: " + peaksPerSecond.ToString("0.00") + " dt: " + Checkdelta_t.ToString("0.00") + " Offset: " + peakCheckSeconds.ToString());
						// Once a peak has been seen, the window adapts: under 2 peaks it becomes
						// 10 s, over 15 it drops to 1 s, otherwise it shrinks by 1 s towards 1 s.
						if (peakFound)
						{
							if (peakCount < 2)
							{
								peakCheckSeconds = 10;
							}
							else if (peakCount > 15)
							{
								peakCheckSeconds = 1;
							}
							else if (peakCheckSeconds > 1)
							{
								peakCheckSeconds--;
							}
						}
						if (peakCount > 0)
						{
							peakFound = true;
						}
						// The next window starts now.
						lastPeakCheck = nowTime;
						currentDiagramState = DiagramStates.ProcessFrames;
						break;

					// Waits for SaveGraphCommand before saving, and still honours a shutdown
					// request.
					case DiagramStates.IdleforUserAcknowledgesSaveFileRequest:
						if (DiagramProcess_askforOFF)
						{
							currentDiagramState = DiagramStates.ShutDown;
						}
						Thread.Sleep(100);
						if (currentDiagramCommand == DiagramCommand.SaveGraphCommand)
						{
							currentDiagramCommand = DiagramCommand.none;
							currentDiagramState = DiagramStates.SaveGraph;
						}
						break;

					// Loads the image of the first slot marked by a click. The folder comes from
					// GetSnapshotPath for live data, or from the loaded file's SnapshotRootFolder.
					// The file is Identifier + ".jpg" and must resolve inside that folder;
					// otherwise the slot is released.
					case DiagramStates.LoadSnapshotRequest:
						currentDiagramState = DiagramStates.ProcessFrames;
						for (counter = 0; counter < NumberofVideoSnaphots; counter++)
						{
							if (!currentVideosnapshot[counter].LoadRequest)
							{
								continue;
							}
							currentVideosnapshot[counter].LoadRequest = false;
							snapshotPath = null;
							if (!OfflineDataisShown)
							{
								GetSnapshotPath(ref snapshotPath);
							}
							else
							{
								snapshotPath = snapshotRootFolder;
							}
							if (snapshotPath == null)
							{
								break;
							}
							string snapshotBaseFolder = snapshotPath + "\\";
							snapshotPath = snapshotPath + "\\" + currentVideosnapshot[counter].Identifier + ".jpg";
							if (!IsPathInsideFolder(snapshotBaseFolder, snapshotPath) || !File.Exists(snapshotPath))
							{
								SetText("SnapshotFile Not found");
								currentVideosnapshot[counter].ExecuteOverwriteRequest();
								break;
							}
							currentVideosnapshot[counter].PathFilenaame = snapshotPath;
							currentVideosnapshot[counter].TheVideoSnapshot = new Bitmap(snapshotPath);
							// Crops the image to a square whose side is its height, starting at
							// the left edge.
							snapshotArea.X = 0;
							snapshotArea.Y = 0;
							snapshotArea.Width = currentVideosnapshot[counter].TheVideoSnapshot.Height;
							snapshotArea.Height = currentVideosnapshot[counter].TheVideoSnapshot.Height;
							currentVideosnapshot[counter].TheVideoSnapshot = currentVideosnapshot[counter].TheVideoSnapshot.Clone(snapshotArea, currentVideosnapshot[counter].TheVideoSnapshot.PixelFormat);
							break;
						}
						break;

					// A double-clicked image is passed by its path to Process.Start.
					case DiagramStates.ExternViewerRequest:
						currentDiagramState = DiagramStates.ProcessFrames;
						for (counter = 0; counter < NumberofVideoSnaphots; counter++)
						{
							if (currentVideosnapshot[counter].RequestExternalViewer)
							{
								currentVideosnapshot[counter].RequestExternalViewer = false;
								if (currentVideosnapshot[counter].PathFilenaame != null && currentVideosnapshot[counter].PathFilenaame.Length > 1)
								{
									Process.Start(currentVideosnapshot[counter].PathFilenaame);
								}
								break;
							}
						}
						break;

					// Thumb size proportional to the frame: LargeChange = 990 × frame entries /
					// buffer entries, clamped to 10..990, so a frame of 250 out of 1000 entries
					// gives 247.
					case DiagramStates.UpdateTimeScrollbar:
						frameEntries = frameStopAddress - frameStartAddress;
						if (frameEntries == -1)
						{
							frameEntries = DataSize;
						}
						bufferEntries = newestAddress - oldestAddress;
						if (bufferEntries == -1)
						{
							bufferEntries = DataSize;
						}
						if (bufferEntries == 0)
						{
							bufferEntries = 1;
						}
						scrollbarLargeChange = (int)(990.0 * frameEntries / bufferEntries);
						if (scrollbarLargeChange < 10)
						{
							scrollbarLargeChange = 10;
						}
						if (scrollbarLargeChange > 990)
						{
							scrollbarLargeChange = 990;
						}
						// Locked: the thumb goes to the end. After an arrow step: the computed
						// position. Otherwise it stays.
						if (scrollbarLocked)
						{
							UpdateXScrollbar(scrollbarLargeChange, -2);
						}
						else if (scrollPositionChanged)
						{
							UpdateXScrollbar(scrollbarLargeChange, (int)scrollPosition);
							scrollPositionChanged = false;
						}
						else
						{
							UpdateXScrollbar(scrollbarLargeChange, -1);
						}
						currentDiagramState = DiagramStates.Update_Y_Scrollbars;
						break;

					// Hides the Y control column of an axis without visible graphs.
					case DiagramStates.Update_Y_Scrollbars:
						YControlbar_VisibleState(0, currentOrdinateGraph[0].Visible);
						YControlbar_VisibleState(1, currentOrdinateGraph[1].Visible);
						currentDiagramState = DiagramStates.ProcessFrames;
						break;

					// Exports whatever frame the thread copied last (normally the drawn frame, or
					// the peak window when the counter ran in between) as tab-separated text:
					// seconds with four decimals and each visible value with three, in the current
					// culture.
					case DiagramStates.ExportGraphtoClipboard:
						currentDiagramState = DiagramStates.ProcessFrames;
						if (frameTime != null && frameTime.Length != 0)
						{
							CommandToMainForm(MainMessageWorkStarted, new UInt32[1], "");
							clippboardString = new StringBuilder(5000);
							GraphModifierMutex.WaitOne();
							clippboardString.Append("Time in sec\t");
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								if (currentDataGraph[counter].Visible)
								{
									clippboardString.Append(currentDataGraph[counter].Name);
									if (counter < NumberofGraphs - 1)
									{
										clippboardString.Append("\t");
									}
								}
							}
							clippboardString.Append("\n");
							for (counter = 0; counter < frameTime.Length; counter++)
							{
								clippboardString.Append((frameTime[counter] / 10.0 / 1e6).ToString("0.0000") + "\t");
								for (subCounter = 0; subCounter < NumberofGraphs; subCounter++)
								{
									if (currentDataGraph[subCounter].Visible)
									{
										clippboardString.Append(frameData[counter, subCounter].ToString("0.000") + "\t");
									}
								}
								clippboardString.Append("\n");
							}
							GraphModifierMutex.ReleaseMutex();
							Thread.Sleep(1000);
							CopyDiagramdatatoClipboard(clippboardString.ToString());
							CommandToMainForm(MainMessageWorkFinished, new UInt32[1], "");
						}
						break;

					// The state is set to LoadGraphAbort first, so every break out of this case
					// ends the load there; only a complete read reaches Init with
					// OfflineDataisShown set. The buffer is locked against live data.
					case DiagramStates.LoadGraph:
					{
						currentDiagramState = DiagramStates.LoadGraphAbort;
						CommandToMainForm(MainMessageWorkStarted, new UInt32[1], "");
						RingbufferLocked = true;
						Thread.Sleep(100);
						numberOfValues = 0;
						ringbufferSize = 0;
						colorsString = null;
						thicknessString = null;
						assignmentString = null;
						signString = null;
						enabledString = null;
						namesString = null;
						unit = null;
						loadedStartTime = 0;
						bool dataBlocked = false;
						try
						{
							using (StreamReader reader = new StreamReader(Graph_PathFilename, Encoding.Default))
							{
								// The first line must contain "[Connect DataFile]" followed by the
								// version in brackets; versions below 1.1 are refused.
								line = reader.ReadLine();
								if (!line.Contains("[Connect DataFile]"))
								{
									SetText("Wrong File format");
									break;
								}
								line = line.Substring(line.IndexOf("[Connect DataFile]") + 18);
								line = GetContent(line, '[', ']');
								try
								{
									version = Convert.ToDouble(line, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
									SetText("Failure- while converting Versionioformation from File");
									break;
								}
								if (version < 1.1)
								{
									SetText("Failure- File can only be read by CompactConnect");
									break;
								}
								// The header lines up to the column line containing "Time\t" carry
								// optional settings: a snapshot folder relative to the file, the
								// value count, the unit, the buffer size, the start time, and
								// quoted tab-separated lists of colours, axes, widths, units,
								// enabled flags and names.
								while ((line = reader.ReadLine()) != null && !line.Contains("Time\t"))
								{
									if (line.Contains("SnapshotRootFolder"))
									{
										snapshotRootFolder = GetContent(line, '"', '"');
										if (snapshotRootFolder != null)
										{
											snapshotRootFolder = Path.GetDirectoryName(Graph_PathFilename) + "\\" + snapshotRootFolder;
										}
									}
									if (line.Contains("Values:"))
									{
										items = line.Split(new char[] { '\t' });
										numberOfValues = int.Parse(items[1]);
									}
									if (line.Contains("Unit:"))
									{
										items = line.Split(new char[] { '\t' });
										unit = items[1];
									}
									if (line.Contains("Ringbuffersize"))
									{
										line = GetContent(line, '"', '"');
										try
										{
											ringbufferSize = Convert.ToInt32(line, numberFormat);
										}
										catch (Exception)
										{
										}
									}
									if (line.Contains("StartTime"))
									{
										line = GetContent(line, '"', '"');
										try
										{
											loadedStartTime = Convert.ToInt64(line, numberFormat);
										}
										catch (Exception)
										{
										}
									}
									if (line.Contains("Graphcolors ARGB"))
									{
										colorsString = GetContent(line, '"', '"');
									}
									if (line.Contains("GraphAssignment"))
									{
										assignmentString = GetContent(line, '"', '"');
									}
									if (line.Contains("GraphTickness"))
									{
										thicknessString = GetContent(line, '"', '"');
									}
									if (line.Contains("GraphSign"))
									{
										signString = GetContent(line, '"', '"');
									}
									if (line.Contains("GraphEnabled"))
									{
										enabledString = GetContent(line, '"', '"');
									}
									if (line.Contains("LocalizedGraphNames"))
									{
										namesString = GetContent(line, '"', '"');
									}
								}
								// Without a buffer size, the remaining lines are counted minus the
								// two trailing lines (dashes and "End of File"), and the reader
								// rewinds to the column line.
								if (ringbufferSize == 0)
								{
									while ((line = reader.ReadLine()) != null)
									{
										ringbufferSize++;
									}
									ringbufferSize -= 2;
									if (ringbufferSize < 1)
									{
										SetText("Datafile contains no Datapoints");
										break;
									}
									reader.DiscardBufferedData();
									reader.BaseStream.Seek(0, SeekOrigin.Begin);
									do
									{
										line = reader.ReadLine();
									}
									while (line != null && !line.Contains("Time\t"));
								}
								if (!line.Contains("Time"))
								{
									SetText("Wrong File -> unexpected content");
									break;
								}

								// Each list is used only if it has exactly numberOfValues entries
								// and all of them convert. Otherwise every entry takes a default:
								// colours from Defaultcolorset, width 2, axis 0, the file's unit,
								// enabled, and the name "-".
								colors = new Color[numberOfValues];
								counter = 0;
								if (colorsString != null)
								{
									items = colorsString.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
									if (items.Length == numberOfValues)
									{
										for (counter = 0; counter < numberOfValues; counter++)
										{
											try
											{
												colors[counter] = Color.FromArgb(Convert.ToInt32(items[counter]));
											}
											catch (Exception)
											{
												break;
											}
										}
									}
								}
								if (counter != numberOfValues)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										colors[counter] = Defaultcolorset[counter % Defaultcolorset.Length];
									}
								}

								thickness = new double[numberOfValues];
								counter = 0;
								if (thicknessString != null)
								{
									items = thicknessString.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
									if (items.Length == numberOfValues)
									{
										for (counter = 0; counter < numberOfValues; counter++)
										{
											try
											{
												thickness[counter] = Convert.ToDouble(items[counter], numberFormat);
											}
											catch (Exception)
											{
												break;
											}
										}
									}
								}
								if (counter != numberOfValues)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										thickness[counter] = 2.0;
									}
								}

								assignments = new int[numberOfValues];
								counter = 0;
								if (assignmentString != null)
								{
									items = assignmentString.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
									if (items.Length == numberOfValues)
									{
										for (counter = 0; counter < numberOfValues; counter++)
										{
											try
											{
												assignments[counter] = Convert.ToInt32(items[counter], numberFormat);
											}
											catch (Exception)
											{
												break;
											}
										}
									}
								}
								if (counter != numberOfValues)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										assignments[counter] = 0;
									}
								}

								// Units are split without dropping empty fields, so an empty unit
								// keeps its position.
								units = new string[numberOfValues];
								counter = 0;
								if (signString != null)
								{
									items = signString.Split(new string[] { "\t" }, StringSplitOptions.None);
									if (items.Length == numberOfValues)
									{
										for (counter = 0; counter < numberOfValues; counter++)
										{
											try
											{
												units[counter] = items[counter];
												// repairs a UTF-8 degree sign that was read as ANSI text
												unitChars = items[counter].ToCharArray();
												if (unitChars != null && unitChars.Length > 1 && unitChars[0] == '\u00C2')
												{
													if (unitChars[1] == '\u00BA' || unitChars[1] == '\u00B0')
													{
														unitChars[0] = unitChars[1];
														unitChars[1] = unitChars[2];
														Array.Resize<char>(ref unitChars, 2);
														units[counter] = new string(unitChars);
													}
												}
											}
											catch (Exception)
											{
												break;
											}
										}
									}
								}
								if (counter != numberOfValues)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										units[counter] = unit;
									}
								}

								enabled = new bool[numberOfValues];
								counter = 0;
								if (enabledString != null)
								{
									items = enabledString.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
									if (items.Length == numberOfValues)
									{
										for (counter = 0; counter < numberOfValues; counter++)
										{
											try
											{
												enabled[counter] = items[counter].Equals("1");
											}
											catch (Exception)
											{
												break;
											}
										}
									}
								}
								if (counter != numberOfValues)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										enabled[counter] = true;
									}
								}

								localizedNames = new string[numberOfValues];
								counter = 0;
								if (namesString != null)
								{
									items = namesString.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
									if (items.Length == numberOfValues)
									{
										for (counter = 0; counter < numberOfValues; counter++)
										{
											try
											{
												localizedNames[counter] = items[counter];
											}
											catch (Exception)
											{
												break;
											}
										}
									}
								}
								if (counter != numberOfValues)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										localizedNames[counter] = "-";
									}
								}

								// The buffer is rebuilt for the file's size while BlockAdddata is
								// held. The state is LoadGraphAbort, so InitDefaultSetup
								// reallocates at once; a size under 4000 is raised.
								BlockAdddata.WaitOne();
								dataBlocked = true;
								InitDefaultSetup(numberOfValues, ringbufferSize, false, preset_div_sec_per_cm_X, preset_Y_ZoomOffset, null);
								// The columns are registered under their header names as EnumName
								// and displayed under the localized name unless that is "-"; all
								// use local autorange and hardware limits of 0.
								items = line.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
								for (counter = 0; counter < numberOfValues; counter++)
								{
									if (localizedNames[counter].Equals("-"))
									{
										graphName = items[counter + 1];
									}
									else
									{
										graphName = localizedNames[counter];
									}
									SpecifyGraphProperties(counter, graphName, items[counter + 1], units[counter], colors[counter], (int)thickness[counter], assignments[counter], Graph.AutorangeMode.local, enabled[counter], 0.0, 0.0);
								}
								DataAddress = 0;
								snapshotGraphName = null;
								// Reads rows until the dash line or until the buffer size is
								// reached: time, values (unreadable ones become 0), and, when a
								// row has two extra fields, the snapshot graph name and
								// identifier.
								while ((line = reader.ReadLine()) != null && !line.Contains("----------"))
								{
									items = line.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
									try
									{
										help = GetTimeSpanTicks_from_DateTimeString(items[0]);
									}
									catch (Exception)
									{
										SetText("Failure while reading Timecoordinate from file  -> unexpected content:" + items[0]);
										break;
									}
									TimeCoordinate[DataAddress] = help;
									auxTimeCoordinate[DataAddress] = help;
									for (counter = 0; counter < numberOfValues; counter++)
									{
										try
										{
											DataCoordinate[DataAddress, counter] = Convert.ToDouble(items[counter + 1], numberFormat);
										}
										catch (Exception)
										{
											DataCoordinate[DataAddress, counter] = 0.0;
										}
									}
									SnapshotIdentifiers[DataAddress] = null;
									if (items.Length == numberOfValues + 3)
									{
										SnapshotIdentifiers[DataAddress] = items[numberOfValues + 2];
										snapshotGraphName = items[numberOfValues + 1];
									}
									DataAddress++;
									if (DataAddress == ringbufferSize)
									{
										break;
									}
								}
								// Fewer than two rows cannot be drawn; the load ends in
								// LoadGraphAbort.
								if (DataAddress < 2)
								{
									SetText("Dataset inconsistent");
									dataBlocked = false;
									BlockAdddata.ReleaseMutex();
									break;
								}
								// Loaded data is shown held at its last row, with the snapshot
								// graph found by name and the file's StartTime when one was given.
								currentTimeGraph.HoldonTime = TimeCoordinate[DataAddress - 1];
								currentTimeGraph.HoldonTime_Adress = DataAddress - 1;
								HoldOn = true;
								if (snapshotGraphName != null)
								{
									for (counter = 0; counter < numberOfValues; counter++)
									{
										if (currentDataGraph[counter].Name.Equals(snapshotGraphName))
										{
											SnapshotasignedtothisGraph = counter;
											break;
										}
									}
								}
								if (loadedStartTime != 0)
								{
									StartTime = loadedStartTime;
								}
								dataBlocked = false;
								BlockAdddata.ReleaseMutex();
							}
						}
						catch (Exception exception)
						{
							// BlockAdddata is released only if this thread holds it; the state
							// stays LoadGraphAbort.
							if (dataBlocked)
							{
								BlockAdddata.ReleaseMutex();
							}
							SetText("Failure while loading Data: " + exception.Message);
						}
						// Only a complete read gets here; it then shows the data through Init and
						// ProcessFrames.
						CommandToMainForm(MainMessageLoadFinished, new UInt32[1], "");
						OfflineDataisShown = true;
						currentDiagramState = DiagramStates.Init;
						break;
					}

					// Reports the end of an aborted load and returns to Idle.
					case DiagramStates.LoadGraphAbort:
						CommandToMainForm(MainMessageLoadFinished, new UInt32[1], "");
						currentDiagramState = DiagramStates.Idle;
						break;

					// Copies every stored sample, oldest first (when held, up to the hold slot),
					// then writes the header, the rows and an end marker, and finally copies
					// snapshot images. A failure leaves through SaveGraphReadyorAbort.
					case DiagramStates.SaveGraph:
						currentDiagramState = DiagramStates.SaveGraphReadyorAbort;
						CommandToMainForm(MainMessageWorkStarted, new UInt32[1], "");
						writer = null;
						snapshotCount = 0;
						BlockAdddata.WaitOne();
						help = DataAddress - 1;
						if (help < 0)
						{
							help = DataSize - 1;
						}
						// When held, the saved range ends at the hold slot.
						if (HoldOn)
						{
							help = currentTimeGraph.HoldonTime_Adress;
						}
						if (TimeCoordinate[help] == -1)
						{
							BlockAdddata.ReleaseMutex();
							break;
						}
						newestTime = TimeCoordinate[help];
						newestAddress = (int)help;
						oldestTime = TimeCoordinate[0];
						oldestAddress = 0;
						help = DataAddress;
						if (HoldOn)
						{
							help = currentTimeGraph.HoldonTime_Adress + 1;
							help %= DataSize;
						}
						if (TimeCoordinate[help] != -1)
						{
							oldestTime = TimeCoordinate[help];
							oldestAddress = (int)help;
						}
						// Entries from the oldest to the newest slot, both included; a wrapped,
						// full buffer gives DataSize.
						bufferEntries = (newestAddress - oldestAddress + DataSize) % DataSize + 1;
						address = oldestAddress;
						frameData = new double[bufferEntries, NumberofGraphs];
						frameTime = new Int64[bufferEntries];
						frameSnapshots = new string[bufferEntries];
						for (counter = 0; counter < bufferEntries; counter++)
						{
							frameTime[counter] = TimeCoordinate[address];
							frameSnapshots[counter] = SnapshotIdentifiers[address];
							Buffer.BlockCopy(DataCoordinate, address * NumberofGraphs * sizeof(double), frameData, counter * NumberofGraphs * sizeof(double), NumberofGraphs * sizeof(double));
							address++;
							address %= DataSize;
						}
						BlockAdddata.ReleaseMutex();
						try
						{
							// Writes "[Connect DataFile][1.2]", the caller's header, date, time,
							// unit, counts, StartTime in ticks and the quoted tab-separated lists,
							// then the column line: "Time", the EnumNames, "SnapshotGraph" and
							// "SnapshotIdentifier". LoadGraph reads the same keys.
							writer = new StreamWriter(Graph_PathFilename, false, Encoding.Default);
							writer.WriteLine("[Connect DataFile][1.2]");
							writer.Write(Graph_header);
							writer.WriteLine(string.Format("Date:\t{0}", new DateTime(StartTime).ToShortDateString()));
							writer.WriteLine(string.Format("Time:\t{0}", new DateTime(StartTime).ToString("HH:mm:ss", numberFormat)));
							writer.WriteLine(string.Format("Unit:\t{0}", "°C"));
							writer.WriteLine(string.Format("Values:\t{0}", NumberofGraphs));
							writer.WriteLine(string.Format("Ringbuffersize=\t\"{0}\"", bufferEntries));
							writer.WriteLine(string.Format("StartTime=\t\"{0}\"", StartTime));
							headerLine = "Graphcolors ARGB= \"";
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								headerLine += currentDataGraph[counter].GraphPen.Color.ToArgb().ToString(numberFormat);
								if (counter < NumberofGraphs - 1)
								{
									headerLine += "\t";
								}
							}
							headerLine += "\"";
							writer.WriteLine(headerLine);
							headerLine = "GraphTickness= \"";
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								headerLine += currentDataGraph[counter].GraphPen.Width.ToString("0.0", numberFormat);
								if (counter < NumberofGraphs - 1)
								{
									headerLine += "\t";
								}
							}
							headerLine += "\"";
							writer.WriteLine(headerLine);
							headerLine = "GraphAssignment= \"";
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								headerLine += currentDataGraph[counter].Assignment.ToString(numberFormat);
								if (counter < NumberofGraphs - 1)
								{
									headerLine += "\t";
								}
							}
							headerLine += "\"";
							writer.WriteLine(headerLine);
							headerLine = "GraphSign= \"";
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								headerLine += currentDataGraph[counter].Unit;
								if (counter < NumberofGraphs - 1)
								{
									headerLine += "\t";
								}
							}
							headerLine += "\"";
							writer.WriteLine(headerLine);
							headerLine = "GraphEnabled= \"";
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								headerLine += currentDataGraph[counter].Visible ? "1" : "0";
								if (counter < NumberofGraphs - 1)
								{
									headerLine += "\t";
								}
							}
							headerLine += "\"";
							writer.WriteLine(headerLine);
							headerLine = "LocalizedGraphNames= \"";
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								headerLine += currentDataGraph[counter].Name;
								if (counter < NumberofGraphs - 1)
								{
									headerLine += "\t";
								}
							}
							headerLine += "\"";
							writer.WriteLine(headerLine);
							writer.Write("Time\t");
							for (counter = 0; counter < NumberofGraphs; counter++)
							{
								writer.Write(currentDataGraph[counter].EnumName + "\t");
							}
							writer.Write("SnapshotGraph\t");
							writer.Write("SnapshotIdentifier\t");
							writer.WriteLine();
						}
						catch (Exception)
						{
							SetText("Failure while saving Data ");
							break;
						}
						try
						{
							// The time column is hours, minutes and seconds with the culture's
							// time separator, then a comma and seven digits of ticks.
							timeFormat = "{0:00}" + Application.CurrentCulture.DateTimeFormat.TimeSeparator + "{1:00}" + Application.CurrentCulture.DateTimeFormat.TimeSeparator + "{2:00},";
							for (counter = 0; counter < bufferEntries; counter++)
							{
								timeSpan = new TimeSpan(frameTime[counter]);
								// Ticks left after the whole seconds: 37,512,345,678 ticks are
								// 3751 s plus 2,345,678 ticks, written "01:02:31,2345678" with a
								// colon separator; shorter remainders are padded to seven digits.
								subSeconds = frameTime[counter] - (timeSpan.Seconds + 60 * timeSpan.Minutes + 3600 * timeSpan.Hours + 86400 * timeSpan.Days) * CTicksto1Sec;
								subSecondString = subSeconds.ToString(numberFormat);
								while (subSecondString.Length < 7)
								{
									subSecondString = "0" + subSecondString;
								}
								timeString = string.Format(timeFormat, (long)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
								writer.Write(timeString + subSecondString + "\t");
								for (subCounter = 0; subCounter < NumberofGraphs; subCounter++)
								{
									writer.Write(frameData[counter, subCounter].ToString("0.000", numberFormat) + "\t");
								}
								// Rows with a snapshot carry the snapshot graph's name and the
								// identifier, giving the numberOfValues + 3 fields the loader
								// checks for.
								if (frameSnapshots[counter] != null)
								{
									writer.Write(currentDataGraph[SnapshotasignedtothisGraph].Name + "\t");
									writer.Write(frameSnapshots[counter] + "\t");
									snapshotCount++;
								}
								writer.WriteLine();
							}
							writer.WriteLine("---------------------------------");
							writer.WriteLine("End of File");
							writer.Close();
						}
						catch (Exception)
						{
							SetText("Failure while saving Data ");
							break;
						}
						// Snapshot images are copied into a folder next to the data file, named
						// like it without extension, only if the drive has 53248 bytes free per
						// snapshot. File.Copy does not overwrite, so an existing image stops the
						// copying with a message.
						if (snapshotCount != 0)
						{
							snapshotPath = snapshotRootFolder;
							if (!OfflineDataisShown)
							{
								GetSnapshotPath(ref snapshotPath);
							}
							Int64 freeSpace = GetTotalFreeSpace(Graph_PathFilename);
							requiredSpace = 53248 * snapshotCount;
							if (freeSpace > requiredSpace)
							{
								fileInfo = new FileInfo(Graph_PathFilename);
								snapshotFolder = Path.Combine(fileInfo.DirectoryName, Path.GetFileNameWithoutExtension(fileInfo.Name));
								if (!Directory.Exists(snapshotFolder))
								{
									Directory.CreateDirectory(snapshotFolder);
								}
								if (Directory.Exists(snapshotFolder))
								{
									for (counter = 0; counter < bufferEntries; counter++)
									{
										if (DiagramProcess_askforOFF)
										{
											currentDiagramState = DiagramStates.ShutDown;
											break;
										}
										if (frameSnapshots[counter] != null)
										{
											// Identifiers that would resolve outside either
											// folder, such as ones containing "..\", are skipped.
											if (!IsPathInsideFolder(snapshotPath, Path.Combine(snapshotPath, frameSnapshots[counter] + ".jpg")) ||
											    !IsPathInsideFolder(snapshotFolder, Path.Combine(snapshotFolder, frameSnapshots[counter] + ".jpg")))
											{
												continue;
											}
											try
											{
												File.Copy(Path.Combine(snapshotPath, frameSnapshots[counter] + ".jpg"), Path.Combine(snapshotFolder, frameSnapshots[counter] + ".jpg"));
											}
											catch
											{
												SetText("Error while saving copy and paste Snaoshots");
												break;
											}
										}
									}
								}
							}
						}
						break;

					// Returns to the state the save came from, Idle or ProcessFrames, and reports
					// the end.
					case DiagramStates.SaveGraphReadyorAbort:
						if (returnToIdle)
						{
							currentDiagramState = DiagramStates.Idle;
						}
						else
						{
							currentDiagramState = DiagramStates.ProcessFrames;
						}
						CommandToMainForm(MainMessageWorkFinished, new UInt32[1], "");
						break;

					// Runs the deferred re-initialization on the UI thread, then idles.
					case DiagramStates.Stop:
						SendStopACK();
						currentDiagramState = DiagramStates.Idle;
						break;

					case DiagramStates.Failure:
						DiagramProcess_ON = false;
						break;

					// ShutDown and Failure end the loop; the owner then receives
					// DiagramMessageOFF.
					case DiagramStates.ShutDown:
						DiagramProcess_ON = false;
						break;
				}
			}
			// Last message of the thread, sent after the loop has ended.
			CommandToMainForm(DiagramMessageOFF, new UInt32[1], "DiagramProcess->OFF");
		}

		public delegate void CopyDiagramdatatoClipboardConsumer(string data);
		/// <summary>
		/// Clipboard access needs an STA thread, so the call is marshalled to the UI thread.
		/// </summary>
		public void CopyDiagramdatatoClipboard(string data)
		{
			if (this.InvokeRequired) {this.Invoke(new CopyDiagramdatatoClipboardConsumer(CopyDiagramdatatoClipboard), data); return;}
			
			Clipboard.SetText(data);
		}
		
		public delegate void XScrollbar_LargeChangeAdjust_Consumer(int large_change);
		/// <summary>
		/// Sets the X scrollbar's paging step on the UI thread.
		/// </summary>
		public void XScrollbar_LargeChangeAdjust(int large_change)
		{
		 if(scrollBarX.InvokeRequired){ this.Invoke(new XScrollbar_LargeChangeAdjust_Consumer(XScrollbar_LargeChangeAdjust), large_change); return;}
		 scrollBarX.LargeChange = large_change;
		}

		public delegate void YControlbar_VisibleState_Consumer(int index, bool visible);
		/// <summary>
		/// Sets column 0 (axis 0 controls) or column 2 (axis 1 controls) to 30 px or 0 px, to show
		/// or hide them.
		/// </summary>
		public void YControlbar_VisibleState(int index, bool visible)
		{
		 if (this.InvokeRequired){ this.Invoke(new YControlbar_VisibleState_Consumer(YControlbar_VisibleState), index, visible);return;}
		 switch(index)
		 {
		  case 0:
		   if(visible)
		   {
				 tableLayoutPanel2.ColumnStyles[0].Width = 30;
			 }
			 else
			 {
		   tableLayoutPanel2.ColumnStyles[0].Width = 0;
			 }
		   break;

		  case 1:
		   if(visible)
		   {
				 tableLayoutPanel2.ColumnStyles[2].Width = 30;
			 }
			 else
			 {
		   tableLayoutPanel2.ColumnStyles[2].Width = 0;
			 }
		   break;
		 }
		}

		public delegate void Picturebox_Consumer( Bitmap ThePlot, double SampleFrequency, double[] locValuesSet, double peakspersecond);
		/// <summary>
		/// Runs on the UI thread and shows the bitmap. Every third frame (counts 2, 5, 8, ...) it
		/// reports the newest values and peaks per second, and every tenth frame (9, 19, ...) the
		/// smoothed sample interval in milliseconds, which the thread passes as SampleFrequency.
		/// SampleTimeMessage is called without a null check.
		/// </summary>
		public void SetPictureBox(Bitmap ThePlot, double SampleFrequency, double[] locValuesSet, double peakspersecond)
		{
			if (pictureBox1.InvokeRequired)
				{
					Invoke(new Picturebox_Consumer(SetPictureBox), ThePlot, SampleFrequency, locValuesSet, peakspersecond );
					return;
				}
				pictureBox1.Image = ThePlot;
				pictureBox1.Update();

				if( (countFrames % 3 == 2) && (CurrentBurstValues != null))
				{
					CurrentBurstValues(locValuesSet, peakspersecond);
				}

				if(countFrames % 10 == 9)
				{
					SampleTimeMessage(SampleFrequency);
				}
				countFrames ++;
		}

		public delegate void DelegateSampleTimeMessageUI( double SampleTime); 
		/// <summary>
		/// Set by the owner to receive the smoothed sample interval.
		/// </summary>
		public DelegateSampleTimeMessageUI SampleTimeMessage;
		public delegate void DeleagteCurrentBurstValue(double[] values, double peakspersecond);
		/// <summary>
		/// Optional; skipped while null.
		/// </summary>
		public DeleagteCurrentBurstValue CurrentBurstValues;

		public delegate void DelegateGetSnapshotPath(ref string Snapshotpath);
		/// <summary>
		/// Asked for the folder of live snapshot images; the thread calls it without a null check.
		/// </summary>
		public DelegateGetSnapshotPath GetSnapshotPath;

		/// <summary>
		/// Parses the saver's "HH:MM:SS,fffffff" time by fixed positions into ticks. Putting "1" in
		/// front of the seven fraction digits keeps leading zeros: ",0012345" becomes 10012345 -
		/// 10,000,000 = 12345 ticks. "01:02:31,2345678" gives (3,600,000 + 120,000 + 31,000) ×
		/// 10,000 + 2,345,678 = 37,512,345,678.
		/// </summary>
		private long GetTimeSpanTicks_from_DateTimeString(string DateTiemString)
		{
			Int32 TicksHours;
			Int32 TicksMinutes;
			Int32 TicksSeconds;
			// the cahracterized offset of 10.000.000 is remoed before end of functioin...
			Int64 TicksSubSeconds;

			TicksHours = Convert.ToInt32(DateTiemString.Substring(0, 2));
string leftover = DateTiemString.Substring(3);
			TicksMinutes = Convert.ToInt32(leftover.Substring(0, 2));

leftover = leftover.Substring(3);
			TicksSeconds = Convert.ToInt32(leftover.Substring(0, 2));

leftover = leftover.Substring(3);
			TicksSubSeconds = Convert.ToInt32("1" + leftover);
			TicksSubSeconds -= CTicksto1Sec;
			return (0 + ((Int64)TicksHours) * 3600000L + ((Int64)TicksMinutes) * 60000L + ((Int64)TicksSeconds) * 1000L) * CTicksto1msec + TicksSubSeconds;
		}

		/// <summary>
		/// True when path resolves inside folder. A separator is appended, so "C:\a" does not
		/// accept "C:\ab\x". The comparison ignores case, an empty folder means the current
		/// directory, and any exception gives false.
		/// </summary>
		private static bool IsPathInsideFolder(string folder, string path)
		{
			try
			{
				string baseFolder = Path.GetFullPath(folder.Length == 0 ? "." : folder);
				if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					baseFolder += Path.DirectorySeparatorChar;
				}
				return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True when the Y coordinate lies below lowerBoundary or above upperBoundary.
		/// </summary>
		private bool CheckBoundaryLeave(Point check, int upperBoundary, int lowerBoundary)
		{
			if ( check.Y < lowerBoundary )
			{
				return true;
			}
			if ( check.Y > upperBoundary )
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Text between the first LeftQuotation and the last RightQuestion: for
		/// Ringbuffersize=\t"4000" it yields 4000. Without the closing character Substring throws
		/// ArgumentOutOfRangeException, which the loader's outer catch reports.
		/// </summary>
		private string GetContent(string line, char LeftQuotation, char RightQuestion)
		{
			int location_leftQuote = line.IndexOf(LeftQuotation) + 1;
			int location_rightQuote = line.LastIndexOf(RightQuestion);
			return line.Substring(location_leftQuote, location_rightQuote - location_leftQuote);
		}

		/// <summary>
		/// Standard disposal of the designer's component container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer-created controls of the three-column layout.
		/// </summary>
		private IContainer components = null;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private Panel panel1;
		private PictureBox pictureBox1;
		private Panel panelY;
		private VScrollBar vScrollBarY1;
		private ToolStrip toolStripY1Range;
		private ToolStripButton toolStripButtonGlobal;
		private ToolStripButton toolStripButtonLocal;
		private ToolStrip toolStripY1Zoom;
		private ToolStripButton toolStripButtonYZoomIn;
		private ToolStripButton toolStripButtonYZoomOut;
		private ToolStripButton toolStripButtonYZoomFull;
		private Panel panelX;
		private HScrollBar scrollBarX;
		private ToolStrip toolStripX;
		private ToolStripButton toolStripButtonXZoomIn;
		private ToolStripButton toolStripButtonXZoomOut;
		private ToolStripButton toolStripButtonXZoomFull;
		private ToolStripButton toolStripButtonHoldContinue;
		private VScrollBar vScrollBarY2;
		private ToolStrip toolStripY2Range;
		private ToolStripButton toolStripButton_Y2global;
		private ToolStripButton toolStripButton_Y2local;
		private ToolStrip toolStripY2Zoom;
		private ToolStripButton toolStripButton_Y2ZoomIn;
		private ToolStripButton toolStripButton_Y2ZoomOut;
		private ToolStripButton toolStripButton_Y2ZoomFull;

		/// <summary>
		/// Builds the layout: an outer table with the plot row and a 25 px X control row, where the
		/// plot row holds the Y1 controls, the picture box and the Y2 controls. The Y scrollbars
		/// run 0..1000 and start at 500; the X scrollbar runs 0..1000 with LargeChange 800 until
		/// the thread sets it.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.panel1 = new Panel();
			this.vScrollBarY2 = new VScrollBar();
			this.toolStripY2Range = new ToolStrip();
			this.toolStripButton_Y2global = new ToolStripButton();
			this.toolStripButton_Y2local = new ToolStripButton();
			this.toolStripY2Zoom = new ToolStrip();
			this.toolStripButton_Y2ZoomIn = new ToolStripButton();
			this.toolStripButton_Y2ZoomOut = new ToolStripButton();
			this.toolStripButton_Y2ZoomFull = new ToolStripButton();
			this.pictureBox1 = new PictureBox();
			this.panelY = new Panel();
			this.vScrollBarY1 = new VScrollBar();
			this.toolStripY1Range = new ToolStrip();
			this.toolStripButtonGlobal = new ToolStripButton();
			this.toolStripButtonLocal = new ToolStripButton();
			this.toolStripY1Zoom = new ToolStrip();
			this.toolStripButtonYZoomIn = new ToolStripButton();
			this.toolStripButtonYZoomOut = new ToolStripButton();
			this.toolStripButtonYZoomFull = new ToolStripButton();
			this.panelX = new Panel();
			this.scrollBarX = new HScrollBar();
			this.toolStripX = new ToolStrip();
			this.toolStripButtonXZoomIn = new ToolStripButton();
			this.toolStripButtonXZoomOut = new ToolStripButton();
			this.toolStripButtonXZoomFull = new ToolStripButton();
			this.toolStripButtonHoldContinue = new ToolStripButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.toolStripY2Range.SuspendLayout();
			this.toolStripY2Zoom.SuspendLayout();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panelY.SuspendLayout();
			this.toolStripY1Range.SuspendLayout();
			this.toolStripY1Zoom.SuspendLayout();
			this.panelX.SuspendLayout();
			this.toolStripX.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panelX, 0, 1);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
			this.tableLayoutPanel1.Size = new Size(580, 425);
			this.tableLayoutPanel1.TabIndex = 4;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 28F));
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
			this.tableLayoutPanel2.Controls.Add(this.panel1, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.pictureBox1, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.panelY, 0, 0);
			this.tableLayoutPanel2.Dock = DockStyle.Fill;
			this.tableLayoutPanel2.Location = new Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new Size(574, 394);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.vScrollBarY2);
			this.panel1.Controls.Add(this.toolStripY2Range);
			this.panel1.Controls.Add(this.toolStripY2Zoom);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(547, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(24, 388);
			this.panel1.TabIndex = 3;
			// 
			// vScrollBarY2
			// 
			this.vScrollBarY2.Dock = DockStyle.Fill;
			this.vScrollBarY2.LargeChange = 100;
			this.vScrollBarY2.Location = new Point(0, 44);
			this.vScrollBarY2.Maximum = 1000;
			this.vScrollBarY2.Name = "vScrollBarY2";
			this.vScrollBarY2.Size = new Size(24, 278);
			this.vScrollBarY2.TabIndex = 0;
			this.vScrollBarY2.Value = 500;
			this.vScrollBarY2.Scroll += new ScrollEventHandler(this.vScrollBarY2_Scroll);
			// 
			// toolStripY2Range
			// 
			this.toolStripY2Range.ImageScalingSize = new Size(20, 20);
			this.toolStripY2Range.Items.AddRange(new ToolStripItem[] {
			this.toolStripButton_Y2global,
			this.toolStripButton_Y2local});
			this.toolStripY2Range.LayoutStyle = ToolStripLayoutStyle.Table;
			this.toolStripY2Range.Location = new Point(0, 0);
			this.toolStripY2Range.Name = "toolStripY2Range";
			this.toolStripY2Range.Size = new Size(24, 44);
			this.toolStripY2Range.TabIndex = 2;
			this.toolStripY2Range.Text = "toolStrip1";
			// 
			// toolStripButton_Y2global
			// 
			this.toolStripButton_Y2global.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton_Y2global.ImageTransparentColor = Color.Magenta;
			this.toolStripButton_Y2global.Name = "toolStripButton_Y2global";
			this.toolStripButton_Y2global.Size = new Size(23, 19);
			this.toolStripButton_Y2global.Text = "G";
			this.toolStripButton_Y2global.ToolTipText = "Global";
			this.toolStripButton_Y2global.Click += new EventHandler(this.toolStripButton_Y2global_Click);
			// 
			// toolStripButton_Y2local
			// 
			this.toolStripButton_Y2local.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton_Y2local.ImageTransparentColor = Color.Magenta;
			this.toolStripButton_Y2local.Name = "toolStripButton_Y2local";
			this.toolStripButton_Y2local.Size = new Size(23, 19);
			this.toolStripButton_Y2local.Text = "L";
			this.toolStripButton_Y2local.ToolTipText = "Local";
			this.toolStripButton_Y2local.Click += new EventHandler(this.toolStripButton_Y2local_Click);
			// 
			// toolStripY2Zoom
			// 
			this.toolStripY2Zoom.AllowMerge = false;
			this.toolStripY2Zoom.AutoSize = false;
			this.toolStripY2Zoom.Dock = DockStyle.Bottom;
			this.toolStripY2Zoom.Font = new Font("Segoe UI", 8F);
			this.toolStripY2Zoom.ImageScalingSize = new Size(20, 20);
			this.toolStripY2Zoom.Items.AddRange(new ToolStripItem[] {
			this.toolStripButton_Y2ZoomIn,
			this.toolStripButton_Y2ZoomOut,
			this.toolStripButton_Y2ZoomFull});
			this.toolStripY2Zoom.LayoutStyle = ToolStripLayoutStyle.Table;
			this.toolStripY2Zoom.Location = new Point(0, 322);
			this.toolStripY2Zoom.Name = "toolStripY2Zoom";
			this.toolStripY2Zoom.RightToLeft = RightToLeft.No;
			this.toolStripY2Zoom.Size = new Size(24, 66);
			this.toolStripY2Zoom.TabIndex = 1;
			this.toolStripY2Zoom.Text = "Y";
			// 
			// toolStripButton_Y2ZoomIn
			// 
			this.toolStripButton_Y2ZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton_Y2ZoomIn.ImageTransparentColor = Color.Magenta;
			this.toolStripButton_Y2ZoomIn.Name = "toolStripButton_Y2ZoomIn";
			this.toolStripButton_Y2ZoomIn.Size = new Size(23, 17);
			this.toolStripButton_Y2ZoomIn.Text = "+";
			this.toolStripButton_Y2ZoomIn.ToolTipText = "Y zoom in";
			this.toolStripButton_Y2ZoomIn.Click += new EventHandler(this.toolStripButton_Y2ZoomIn_Click);
			// 
			// toolStripButton_Y2ZoomOut
			// 
			this.toolStripButton_Y2ZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton_Y2ZoomOut.ImageTransparentColor = Color.Magenta;
			this.toolStripButton_Y2ZoomOut.Name = "toolStripButton_Y2ZoomOut";
			this.toolStripButton_Y2ZoomOut.Size = new Size(23, 17);
			this.toolStripButton_Y2ZoomOut.Text = "-";
			this.toolStripButton_Y2ZoomOut.ToolTipText = "Y zoom out";
			this.toolStripButton_Y2ZoomOut.Click += new EventHandler(this.toolStripButton_Y2ZoomOut_Click);
			// 
			// toolStripButton_Y2ZoomFull
			// 
			this.toolStripButton_Y2ZoomFull.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton_Y2ZoomFull.ImageTransparentColor = Color.Magenta;
			this.toolStripButton_Y2ZoomFull.Name = "toolStripButton_Y2ZoomFull";
			this.toolStripButton_Y2ZoomFull.Size = new Size(27, 17);
			this.toolStripButton_Y2ZoomFull.Text = "<>";
			this.toolStripButton_Y2ZoomFull.ToolTipText = "Y full scale";
			this.toolStripButton_Y2ZoomFull.Click += new EventHandler(this.toolStripButton_Y2ZoomFull_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = SystemColors.ControlLightLight;
			this.pictureBox1.Cursor = Cursors.Hand;
			this.pictureBox1.Dock = DockStyle.Fill;
			this.pictureBox1.Location = new Point(31, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(510, 388);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Resize += new EventHandler(this.pictureBox1_Resize);
			// 
			// panelY
			// 
			this.panelY.Controls.Add(this.vScrollBarY1);
			this.panelY.Controls.Add(this.toolStripY1Range);
			this.panelY.Controls.Add(this.toolStripY1Zoom);
			this.panelY.Dock = DockStyle.Fill;
			this.panelY.Location = new Point(3, 3);
			this.panelY.Name = "panelY";
			this.panelY.Size = new Size(22, 388);
			this.panelY.TabIndex = 1;
			// 
			// vScrollBarY1
			// 
			this.vScrollBarY1.Dock = DockStyle.Fill;
			this.vScrollBarY1.LargeChange = 100;
			this.vScrollBarY1.Location = new Point(0, 44);
			this.vScrollBarY1.Maximum = 1000;
			this.vScrollBarY1.Name = "vScrollBarY1";
			this.vScrollBarY1.Size = new Size(22, 278);
			this.vScrollBarY1.TabIndex = 0;
			this.vScrollBarY1.Value = 500;
			this.vScrollBarY1.Scroll += new ScrollEventHandler(this.vScrollBarY1_Scroll);
			// 
			// toolStripY1Range
			// 
			this.toolStripY1Range.ImageScalingSize = new Size(20, 20);
			this.toolStripY1Range.Items.AddRange(new ToolStripItem[] {
			this.toolStripButtonGlobal,
			this.toolStripButtonLocal});
			this.toolStripY1Range.LayoutStyle = ToolStripLayoutStyle.Table;
			this.toolStripY1Range.Location = new Point(0, 0);
			this.toolStripY1Range.Name = "toolStripY1Range";
			this.toolStripY1Range.Size = new Size(22, 44);
			this.toolStripY1Range.TabIndex = 2;
			this.toolStripY1Range.Text = "toolStrip1";
			// 
			// toolStripButtonGlobal
			// 
			this.toolStripButtonGlobal.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonGlobal.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonGlobal.Name = "toolStripButtonGlobal";
			this.toolStripButtonGlobal.Size = new Size(23, 19);
			this.toolStripButtonGlobal.Text = "G";
			this.toolStripButtonGlobal.ToolTipText = "Global";
			this.toolStripButtonGlobal.Click += new EventHandler(this.toolStripButton_Y1global_Click);
			// 
			// toolStripButtonLocal
			// 
			this.toolStripButtonLocal.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonLocal.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonLocal.Name = "toolStripButtonLocal";
			this.toolStripButtonLocal.Size = new Size(23, 19);
			this.toolStripButtonLocal.Text = "L";
			this.toolStripButtonLocal.ToolTipText = "Local";
			this.toolStripButtonLocal.Click += new EventHandler(this.toolStripButton_Y1local_Click);
			// 
			// toolStripY1Zoom
			// 
			this.toolStripY1Zoom.AllowMerge = false;
			this.toolStripY1Zoom.AutoSize = false;
			this.toolStripY1Zoom.Dock = DockStyle.Bottom;
			this.toolStripY1Zoom.Font = new Font("Segoe UI", 8F);
			this.toolStripY1Zoom.ImageScalingSize = new Size(20, 20);
			this.toolStripY1Zoom.Items.AddRange(new ToolStripItem[] {
			this.toolStripButtonYZoomIn,
			this.toolStripButtonYZoomOut,
			this.toolStripButtonYZoomFull});
			this.toolStripY1Zoom.LayoutStyle = ToolStripLayoutStyle.Table;
			this.toolStripY1Zoom.Location = new Point(0, 322);
			this.toolStripY1Zoom.Name = "toolStripY1Zoom";
			this.toolStripY1Zoom.Size = new Size(22, 66);
			this.toolStripY1Zoom.TabIndex = 1;
			this.toolStripY1Zoom.Text = "Y";
			// 
			// toolStripButtonYZoomIn
			// 
			this.toolStripButtonYZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonYZoomIn.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonYZoomIn.Name = "toolStripButtonYZoomIn";
			this.toolStripButtonYZoomIn.Size = new Size(23, 17);
			this.toolStripButtonYZoomIn.Text = "+";
			this.toolStripButtonYZoomIn.ToolTipText = "Y zoom in";
			this.toolStripButtonYZoomIn.Click += new EventHandler(this.toolStripButton_Y1ZoomIn_Click);
			// 
			// toolStripButtonYZoomOut
			// 
			this.toolStripButtonYZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonYZoomOut.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonYZoomOut.Name = "toolStripButtonYZoomOut";
			this.toolStripButtonYZoomOut.Size = new Size(23, 17);
			this.toolStripButtonYZoomOut.Text = "-";
			this.toolStripButtonYZoomOut.ToolTipText = "Y zoom out";
			this.toolStripButtonYZoomOut.Click += new EventHandler(this.toolStripButton_Y1ZoomOut_Click);
			// 
			// toolStripButtonYZoomFull
			// 
			this.toolStripButtonYZoomFull.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonYZoomFull.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonYZoomFull.Name = "toolStripButtonYZoomFull";
			this.toolStripButtonYZoomFull.Size = new Size(27, 17);
			this.toolStripButtonYZoomFull.Text = "<>";
			this.toolStripButtonYZoomFull.ToolTipText = "Y full scale";
			this.toolStripButtonYZoomFull.Click += new EventHandler(this.toolStripButton_Y1ZoomFull_Click);
			// 
			// panelX
			// 
			this.panelX.Controls.Add(this.scrollBarX);
			this.panelX.Controls.Add(this.toolStripX);
			this.panelX.Dock = DockStyle.Fill;
			this.panelX.Location = new Point(3, 403);
			this.panelX.Name = "panelX";
			this.panelX.Size = new Size(574, 19);
			this.panelX.TabIndex = 0;
			// 
			// scrollBarX
			// 
			this.scrollBarX.Dock = DockStyle.Fill;
			this.scrollBarX.LargeChange = 800;
			this.scrollBarX.Location = new Point(0, 0);
			this.scrollBarX.Maximum = 1000;
			this.scrollBarX.Name = "scrollBarX";
			this.scrollBarX.Size = new Size(477, 19);
			this.scrollBarX.TabIndex = 0;
			this.scrollBarX.Value = 100;
			this.scrollBarX.Scroll += new ScrollEventHandler(this.scrollBarX_Scroll);
			// 
			// toolStripX
			// 
			this.toolStripX.AllowMerge = false;
			this.toolStripX.AutoSize = false;
			this.toolStripX.Dock = DockStyle.Right;
			this.toolStripX.Font = new Font("Segoe UI", 8F);
			this.toolStripX.ImageScalingSize = new Size(20, 20);
			this.toolStripX.Items.AddRange(new ToolStripItem[] {
			this.toolStripButtonXZoomIn,
			this.toolStripButtonXZoomOut,
			this.toolStripButtonXZoomFull,
			this.toolStripButtonHoldContinue});
			this.toolStripX.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.toolStripX.Location = new Point(477, 0);
			this.toolStripX.Name = "toolStripX";
			this.toolStripX.Size = new Size(97, 19);
			this.toolStripX.TabIndex = 2;
			this.toolStripX.Text = "X";
			// 
			// toolStripButtonXZoomIn
			// 
			this.toolStripButtonXZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonXZoomIn.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonXZoomIn.Name = "toolStripButtonXZoomIn";
			this.toolStripButtonXZoomIn.Size = new Size(23, 17);
			this.toolStripButtonXZoomIn.Text = "+";
			this.toolStripButtonXZoomIn.ToolTipText = "X zoom in";
			this.toolStripButtonXZoomIn.Click += new EventHandler(this.toolStripButtonXZoomIn_Click);
			// 
			// toolStripButtonXZoomOut
			// 
			this.toolStripButtonXZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonXZoomOut.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonXZoomOut.Name = "toolStripButtonXZoomOut";
			this.toolStripButtonXZoomOut.Size = new Size(23, 17);
			this.toolStripButtonXZoomOut.Text = "-";
			this.toolStripButtonXZoomOut.ToolTipText = "X zoom out";
			this.toolStripButtonXZoomOut.Click += new EventHandler(this.toolStripButtonXZoomOut_Click);
			// 
			// toolStripButtonXZoomFull
			// 
			this.toolStripButtonXZoomFull.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonXZoomFull.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonXZoomFull.Name = "toolStripButtonXZoomFull";
			this.toolStripButtonXZoomFull.Size = new Size(27, 17);
			this.toolStripButtonXZoomFull.Text = "<>";
			this.toolStripButtonXZoomFull.ToolTipText = "X full scale";
			this.toolStripButtonXZoomFull.Click += new EventHandler(this.toolStripButtonXZoomFull_Click);
			// 
			// toolStripButtonHoldContinue
			// 
			this.toolStripButtonHoldContinue.CheckOnClick = true;
			this.toolStripButtonHoldContinue.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonHoldContinue.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonHoldContinue.Name = "toolStripButtonHoldContinue";
			this.toolStripButtonHoldContinue.Size = new Size(23, 17);
			this.toolStripButtonHoldContinue.Text = "H";
			this.toolStripButtonHoldContinue.ToolTipText = "Hold";
			this.toolStripButtonHoldContinue.Click += new EventHandler(this.toolStripButtonHoldContinue_Click);
			// 
			// FastDiagramControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new Padding(2);
			this.Name = "FastDiagramControl";
			this.Size = new Size(580, 425);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStripY2Range.ResumeLayout(false);
			this.toolStripY2Range.PerformLayout();
			this.toolStripY2Zoom.ResumeLayout(false);
			this.toolStripY2Zoom.PerformLayout();
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panelY.ResumeLayout(false);
			this.panelY.PerformLayout();
			this.toolStripY1Range.ResumeLayout(false);
			this.toolStripY1Range.PerformLayout();
			this.toolStripY1Zoom.ResumeLayout(false);
			this.toolStripY1Zoom.PerformLayout();
			this.panelX.ResumeLayout(false);
			this.toolStripX.ResumeLayout(false);
			this.toolStripX.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
