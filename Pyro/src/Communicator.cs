/*
 * Defines the contract for talking to a device: port state, baud rate, starting and stopping
 * polling or burst reading with callbacks, blocking command requests, buffer clearing, and
 * Ethernet scanning and connection. Every member is virtual with an empty body or a fixed return
 * (false, or a one-byte array from Request), so a subclass overrides only what its transport
 * supports.
 */
using System.Collections.Generic;

namespace Pyro
{
	public abstract class Communicator
	{
		/// <summary>
		/// Reply wait in milliseconds, as the serial subclass uses it when it polls.
		/// </summary>
		public const int DEFAULT_TIMEOUT = 100;

		public enum Mode
		{
			Polling,
			Burst
		}

		/// <summary>
		/// The serial subclass passes the frame index within one receive event as bufferState (0
		/// when polling) and, as burstSize, the full frame length including the two header bytes.
		/// </summary>
		public delegate void BurstCallback(byte[] burstData, int bufferState, int burstSize);
		public delegate void ExceptionCallback(System.Exception ex);
		public delegate void DeviceTimeOutCallback();

		public virtual bool PortIsOpen { get; set; }
		public virtual string PortName { get; }
		public virtual BaudRate BaudRate { get; set; }

		public virtual int BytesToRead { get; }

		public virtual void SetCallbacks(BurstCallback burstCallback, ExceptionCallback exceptionCallback, DeviceTimeOutCallback loc_onDeviceTimeOut)
		{

		}

		public virtual void Start(Mode newMode)
		{

		}

		public virtual void Stop()
		{

		}

		public virtual void ClosePort()
		{

		}

		public virtual void SetBurstSize(int burstSize)
		{

		}
		

		/// <summary>
		/// Sends given command, and polls response.
		/// </summary>
		public virtual byte[] Request(byte[] cmd, int replySize, int timeout)
		{
			return new byte[1];
		}

		public virtual bool ClearPortBuffers()
		{
			return false;
		}


		public virtual bool CheckPortOpen()
		{
			return false;
		}

		
		public virtual void ScanforDevices(List<EthernetDevice> currentListofEthernetDevices)
		{
		}

		public virtual bool ConnectEthernet(EthernetDevice currentDevice)
		{
			return false;
		}

		public virtual void DisconnectEthernet()
		{

		}

		public virtual bool GetBurstcapability()
		{
			return false;
		}
	}
}
