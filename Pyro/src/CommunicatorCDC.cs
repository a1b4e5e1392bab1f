/*
 * Talks to a device over a serial port in one of two modes. In polling mode a dedicated thread
 * keeps sending the single-burst command through Request and passes each fixed-size reply to the
 * burst callback. Request runs every write and read through a task queue. In burst mode the device
 * streams data: the DataReceived handler copies incoming bytes into a large ring buffer, scans it
 * for 0xAAAA headers and hands each complete frame to the same callback. SetBurstSize and
 * SetCallbacks are expected before Start, since both reading paths use the frame size and burst
 * callback directly. Errors stop reading on a background task and are reported through the
 * exception callback.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Pyro.Utils;

namespace Pyro
{
	public class CommunicatorCDC : Communicator
	{
		/// <summary>
		/// A frame header is two 0xAA bytes, compared as the 16-bit value firstbyte + (secondbyte
		/// &lt;&lt; 8).
		/// </summary>
		const ushort BURST_HEADER = 0xAAAA;
		const byte halfBURST_HEADER = 0xAA;

		private readonly SerialPort serialPort;
		private readonly byte[] singleBurstCommand;

		private BurstCallback onBurst;
		private ExceptionCallback onException;
		private bool readingActive;

		public override bool PortIsOpen
		{
			get { return serialPort.IsOpen; }
		}

		public override string PortName
		{
			get { return serialPort.PortName; }
		}

		public override BaudRate BaudRate
		{
			get { return (BaudRate) serialPort.BaudRate; }
			set { serialPort.BaudRate = (int) value; }
		}

		public override int BytesToRead
		{
			get { return serialPort.BytesToRead; }
		}

		//Requests are queued so that several threads never access the serial port simultaneously.
		private readonly TaskQueue requestQueue = new TaskQueue();

		private Mode mode;
		private Thread pollingThread;

		private byte[] pollingBuffer;
		private byte[] burstBuffer;

		private int[] DebugTproc;
		private int[] DebugVref;
		private int countDebugTproc;
		private int countDebugVref;

		/// <summary>
		/// Ring-buffer write and read positions, both kept in 0..BurstBufferSize-1; when they are
		/// equal there are no unread bytes.
		/// </summary>
		private int BurstBufferInAdress;
		private int BurstBufferOutAdress;
		private int UnidentifiedBytescollected;
		private int BurstBufferSize;
		private int CountBurstStumps;
		private Boolean IncompleteBurstdetected;
		private int bytescountfromlastburst;
		private Boolean ConsistencyCheck;

		private Stopwatch currentStopWatch;
		private int singleBurstSize;
		private int burstStubSize;

		public CommunicatorCDC(SerialPort serialPort, byte[] singleBurstCommand)
		{
			this.serialPort = serialPort;
			this.singleBurstCommand = singleBurstCommand;
			BurstBufferSize = 0;

		}

		/// <summary>
		/// Only the burst and exception callbacks are stored; this class does not use the device
		/// time-out callback.
		/// </summary>
		public override void SetCallbacks(BurstCallback burstCallback, ExceptionCallback exceptionCallback, DeviceTimeOutCallback loc_onDeviceTimeOut)
		{
			onBurst = burstCallback;
			onException = exceptionCallback;
		}

		public override void Start(Mode newMode)
		{
			// Calling Start again while active with a different mode stops the current reader
			// first; with the same mode it does nothing.
			if (readingActive == true)
			{
				if (mode == newMode) { return; }  // No change
				Stop(); // isPolling will change, Stop and start with the new mode
			}

			mode = newMode;
			readingActive = true;
			BurstBufferSize = 0;

			//========================//
			//======POLLING MODE======//
			//========================//
			if (newMode == Mode.Polling)
			{
				pollingThread = new Thread(PollingLoop) {Name = "Polling thread"};
				pollingThread.Start();
				return;
			}

			//=======================//
			//=======BURST MODE======//
			//=======================//
			
			this.ClearPortBuffers();

			//Setup the burst buffers
			BurstBufferSize = (serialPort.ReadBufferSize * 100);
			// The ring is 100 times the port's read buffer; for example, a 4096-byte
			// ReadBufferSize gives 409600 bytes. Positions and counters are reset on every burst
			// start.
			burstBuffer = new byte[BurstBufferSize];
			BurstBufferInAdress = 0;
			BurstBufferOutAdress = 0;

			UnidentifiedBytescollected = 0;
			IncompleteBurstdetected = false;
			ConsistencyCheck = false;
			currentStopWatch = new Stopwatch();
			CountBurstStumps = 0;
			bytescountfromlastburst = 0;
		
			DebugTproc = new int[10000];
			DebugVref  = new int[10000];
			countDebugTproc = 0;
			countDebugVref = 0;

			//Install the data received event handler, 
			serialPort.DataReceived += OnSerialPortDataReceived;
			burstStubSize = 0;

		}

		public override void Stop()
		{
			// Clearing readingActive makes PollingLoop exit and the DataReceived handler return
			// early. Join then waits for the polling thread to finish its current request.
			if (!readingActive) { return; }

			readingActive = false;

			if (pollingThread != null) 
			{ 
				pollingThread.Join();
			}
			pollingThread = null;
			
			serialPort.DataReceived -= OnSerialPortDataReceived;
		}

		public override void ClosePort()
		{
			serialPort.Close();
		}

		public override void SetBurstSize(int burstSize)
		{
			// For example, a 10-byte payload gives singleBurstSize 12, and the parser writes the
			// payload into indexes 2..11 of the frame array.
			singleBurstSize = burstSize + 2; // +2 for 0xAAAA
		}

		/// <summary>
		/// Separate thread for polling mode
		/// </summary>
		private void PollingLoop()
		{
			try
			{
				while (readingActive)
				{
					// Waits up to DEFAULT_TIMEOUT ms for singleBurstSize bytes. A null result (no
					// reply in time, or an error already reported) is skipped.
					var result = Request(singleBurstCommand, singleBurstSize, DEFAULT_TIMEOUT);

					if (result != null)
					{
						onBurst(result, 0, singleBurstSize);
					}

					Thread.Sleep(10);
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the loop; OnException then stops reading on another task.
				OnException(ex);
			}
		}
		
		public override bool GetBurstcapability()
		{
			return true;
		}

		private void OnSerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			int bytesAvailable = 0;
			int available;
			int offset = 2;     //offset for the two burst header bytes
			int i = 0;
			int snippetcounter = 0;

			byte firstbyte = 0;
			byte secondbyte = 0;
			byte[] burstdata;
			bool burstHeaderdetected;
			int idx;

			// Runs on the serial port's event thread. It first appends every waiting byte at
			// BurstBufferInAdress, then walks from BurstBufferOutAdress toward the write position
			// looking for frames.
			currentStopWatch.Reset();
			if (mode != Mode.Burst || !readingActive) { return; }

			byte[] tmpBurstdata = new byte[singleBurstSize];

			//Transfer the Receive buffer into the burstBuffer
			bytesAvailable = serialPort.BytesToRead;
			burstdata = new Byte[bytesAvailable];
			serialPort.Read(burstdata, 0, bytesAvailable);

			for (i = 0; i < bytesAvailable; i++)
			{
				burstBuffer[BurstBufferInAdress] = burstdata[i];
				BurstBufferInAdress++; BurstBufferInAdress %= BurstBufferSize;
			}

			// available marks where to resume if a frame is only partly received. It starts at the
			// current read position and moves to the header's first byte once a header is found.
			available = BurstBufferOutAdress;
			firstbyte = 0;
			secondbyte = 0;
			idx = 0;
			burstHeaderdetected = false;
			i = 0;
			// The scan covers at most one full turn of the ring.
			for (; i < BurstBufferSize; i++)
			{
				if (BurstBufferOutAdress == BurstBufferInAdress)
				{
					// If the ring runs out in the middle of a frame, the read position is rewound
					// to that frame's header so the next event rescans it once more bytes have
					// arrived. With no pending frame, the scan simply stops at the write position.
					if (burstHeaderdetected)
					{
						BurstBufferOutAdress = available;
						return;
					}
					break;
				}
				if (burstHeaderdetected)
				{
					tmpBurstdata[idx + offset] = burstBuffer[BurstBufferOutAdress];
					if (i % 2 == 0)
					{
						firstbyte = burstBuffer[BurstBufferOutAdress];
					}
					else
					{
						secondbyte = burstBuffer[BurstBufferOutAdress];
					}

					// A 0xAA directly after a detected header is dropped and does not count as
					// payload, so in AA AA AA the payload starts after the last AA.
					if ((idx == 0) && (tmpBurstdata[idx + offset] == halfBURST_HEADER))
					{
						idx = 0;
						firstbyte = 0;
						secondbyte = 0;
						BurstBufferOutAdress++; BurstBufferOutAdress %= BurstBufferSize;
						continue;
					}

					idx++;
					// Two 0xAA bytes inside the payload are taken as a new header, and collection
					// restarts at payload index 0.
					if ((firstbyte + (secondbyte << 8)) == BURST_HEADER)
					{
						idx = 0;
						firstbyte = 0;
						secondbyte = 0;
						burstHeaderdetected = true;
					}

					// Once singleBurstSize - 2 payload bytes are copied, the frame is delivered.
					// snippetcounter numbers the frames found in this event from 0, and the same
					// tmpBurstdata array is reused for the next frame.
					if (idx == (singleBurstSize - offset))
					{
						burstHeaderdetected = false;
						firstbyte = 0;
						secondbyte = 0;
						onBurst(tmpBurstdata, snippetcounter, singleBurstSize);
						idx = 0;
						snippetcounter = snippetcounter + 1;
					}
				}

				if (!burstHeaderdetected)
				{
					if (i % 2 == 0)
					{
						firstbyte = burstBuffer[BurstBufferOutAdress];
					}
					else
					{
						secondbyte = burstBuffer[BurstBufferOutAdress];
					}
					// After two steps the pair holds the last two bytes read, so two consecutive
					// 0xAA bytes match whichever parity they fall on.
					if ((firstbyte + (secondbyte << 8)) == BURST_HEADER)
					{
						firstbyte = 0;
						secondbyte = 0;
						burstHeaderdetected = true;
						available = BurstBufferOutAdress;
						// Points one position before the current read index, which is the header's
						// first byte, wrapping to BurstBufferSize - 1 when the read index is 0.
						available--; available = (available + BurstBufferSize) % BurstBufferSize;
					}
				}

				BurstBufferOutAdress++; BurstBufferOutAdress %= BurstBufferSize;
			}
		}

		public override byte[] Request(byte[] cmd, int replySize, int timeout)
		{
			// Requests run one at a time through the queue to allow calls from several threads
			var task = requestQueue.Enqueue(RequestFunc(cmd, replySize, timeout));
			// Blocks the caller until the queued request has run. Null means no reply was
			// expected, no answer came in time, or an exception occurred.
			task.Wait();
			return task.Result;
		}

		private Func<byte[]> RequestFunc(byte[] cmd, int replySize, int timeout)
		{
			return () =>
			{
				try
				{
					// In case of burst packages coming in we clear input buffer before each request
					if (replySize > 0)
					{
						// Both input and output buffers are discarded, and only when a reply is
						// expected; a write-only command (replySize 0) leaves pending input in
						// place.
						ClearPortBuffers();
					}

					serialPort.Write(cmd, 0, cmd.Length);

					if (replySize == 0)
					{
						return null;
					}
					if (!WaitForNewData(replySize, timeout))
					{
						TimeDebug.WriteLine($"Command {BitConverter.ToString(cmd)} didn't respond in time, expected length {replySize} but got {serialPort.BytesToRead}");
						return null;
					}
					// The reply array is reused while replySize stays the same, so successive
					// calls return the same instance and the next request overwrites its contents.
					if (pollingBuffer == null || pollingBuffer.Length != replySize)
					{
						pollingBuffer = new byte[replySize];
					}
					serialPort.Read(pollingBuffer, 0, replySize);
					return pollingBuffer;
				}
				catch (Exception ex)
				{
					OnException(ex);
					return null;
				}
			};
		}

		private bool WaitForNewData(int replySize, int timeout)
		{
			// Checks BytesToRead every 10 ms until replySize bytes are waiting or timeout ms have
			// passed; with DEFAULT_TIMEOUT of 100 that is about ten checks. The final check
			// decides the result.
			var startTimeout = DateTime.Now;

			while (serialPort.BytesToRead < replySize && (DateTime.Now - startTimeout).TotalMilliseconds < timeout)
			{
				Thread.Sleep(10);
			}

			return serialPort.BytesToRead >= replySize;
		}

		public override bool ClearPortBuffers()
		{
			try
			{
				// A closed port skips the discard and still returns true; false comes only from an
				// exception.
				if (CheckPortOpen())
				{
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		public override bool CheckPortOpen()
		{
			return serialPort.IsOpen;
		}

		private void OnException(Exception ex)
		{
			// Stop joins the polling thread, and PollingLoop reports its exceptions from that
			// thread. Running Stop on a separate task keeps that thread from waiting on itself.
			Task.Run(() =>
			{
				Stop();

				// Notify outside
				onException?.Invoke(ex);
			});
		}
	}
}
