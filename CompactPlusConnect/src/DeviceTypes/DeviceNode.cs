/*
 * Wraps a Windows Configuration Manager device-node handle from cfgmgr32.dll and offers tree
 * navigation and text queries on it. GetRoot finds the root node, and GetChildren walks the first
 * child and then its chain of siblings. GetDeviceId and the property getters copy text out of a
 * fixed unmanaged buffer. The handle is stored read-only and is never released here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CompactPlusConnect.DeviceTypes
{
	class DeviceNode
	{
		/// <summary>
		/// Property codes passed as the property argument of CM_Get_DevNode_Registry_Property.
		/// </summary>
		private enum DevProperty : uint
		{
			FriendlyName = 0x0000000D,
			LocationInfo = 0x0000000E,
		}

		private const string CONFIG_MANAGER_DLL = "cfgmgr32.dll";

		[DllImport(CONFIG_MANAGER_DLL)]
		static extern int CM_Locate_DevNode(ref IntPtr deviceHandle, int deviceId, uint flags);

		[DllImport(CONFIG_MANAGER_DLL)]
		static extern int CM_Get_Child(ref IntPtr childDeviceHandle, IntPtr parentDeviceHandle, uint flags);

		[DllImport(CONFIG_MANAGER_DLL)]
		static extern int CM_Get_Sibling(ref IntPtr siblingDeviceHandle, IntPtr deviceHandle, uint flags);

		[DllImport(CONFIG_MANAGER_DLL)]
		static extern int CM_Get_Device_IDA(IntPtr deviceHandle, IntPtr outBuffer, ref uint size, int flags);

		[DllImport(CONFIG_MANAGER_DLL)]
		static extern int CM_Get_DevNode_Registry_Property(IntPtr deviceHandle,
															int property, 
															IntPtr regDataType,
															IntPtr outBuffer, 
															ref uint size,
															int flags);

		private readonly IntPtr deviceHandle;

		public DeviceNode(IntPtr deviceHandle)
		{
			this.deviceHandle = deviceHandle;
		}

		public static DeviceNode GetRoot()
		{
			IntPtr rootNodeHandle = IntPtr.Zero;
			// A zero device id asks for the root node. The return code is not checked.
			CM_Locate_DevNode(ref rootNodeHandle, 0, 0);
			return new DeviceNode(rootNodeHandle);
		}

		public List<DeviceNode> GetChildren()
		{
			List<DeviceNode> children = new List<DeviceNode>();

			IntPtr childHandle = IntPtr.Zero;

			// A nonzero result, including the case of no child, returns the empty list.
			if (CM_Get_Child(ref childHandle, deviceHandle, 0) != 0)
			{
				// No children
				return children;
			}
			IntPtr nextChildHandle = childHandle;
			IntPtr nextCHildHandlePointer = IntPtr.Zero;

			while (true)
			{
				DeviceNode child = new DeviceNode(nextChildHandle);
				children.Add(child);

				// Each sibling lookup starts from the node just added. For children A, B and C the
				// list becomes [A, B, C], and the failing lookup after C ends the loop.
				if (CM_Get_Sibling(ref nextCHildHandlePointer, nextChildHandle, 0) != 0)
				{
					// No more children
					break;
				}
				nextChildHandle = nextCHildHandlePointer;
			}

			return children;
		} 

		public string GetDeviceId()
		{
			// A 2048-byte buffer, read back as a null-terminated ANSI string and freed before
			// returning.
			uint size = 256 * 8;
			IntPtr pointer = Marshal.AllocHGlobal((int)size);

			CM_Get_Device_IDA(deviceHandle, pointer, ref size, 0);
			string result = Marshal.PtrToStringAnsi(pointer);
			
			Marshal.FreeHGlobal(pointer);
			return result;
		}

		public string GetFriendlyName()
		{
			return GetProperty(DevProperty.FriendlyName);
		}

		public string GetLocationInfo()
		{
			return GetProperty(DevProperty.LocationInfo);
		}

		private string GetProperty(DevProperty devRegProperty)
		{
			int deviceRegProperty = (int)devRegProperty;

			uint size = 256 * 8;
			IntPtr pointer = Marshal.AllocHGlobal((int)size);

			// A nonzero result yields string.Empty, not null, so callers can run string methods on
			// the value.
			string result = CM_Get_DevNode_Registry_Property(deviceHandle,
															deviceRegProperty,
															IntPtr.Zero,
															pointer,
															ref size,
															0) == 0 ? Marshal.PtrToStringAnsi(pointer) : string.Empty;

			Marshal.FreeHGlobal(pointer);

			return result;
		}
	}
}
