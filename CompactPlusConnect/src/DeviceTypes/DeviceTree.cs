/*
 * Searches the device tree depth-first from the root for a node matching a key. The key is matched
 * either by device id or by a COM port name inside the friendly name. The search reports the
 * device id of the matched node's parent. FindDevice recurses through GetChildren and fills the
 * parent id on the way back up. A port-name match also returns the matched node's own id through
 * childID.
 */
using System;
using System.Collections.Generic;

namespace CompactPlusConnect.DeviceTypes
{
	class DeviceTree
	{
		public static string GetParentId(string deviceKey, DeviceSearchKeyType deviceSearchKey, ref string childID) {
			string parentId;

			FindDevice(DeviceNode.GetRoot(), deviceKey, deviceSearchKey, out parentId,ref childID);
		  
			return parentId;
		}

		public static string GetParentId(string deviceKey, DeviceSearchKeyType deviceSearchKey) {
		
			string childID = null;
			DeviceNode DeviceNodeA = DeviceNode.GetRoot();

			string parentId; 

			FindDevice(DeviceNodeA, deviceKey, deviceSearchKey, out parentId, ref childID);

			return parentId;
		}

		private static bool FindDevice(DeviceNode deviceNode, string deviceKey, DeviceSearchKeyType deviceSearchKey, out string parentId, ref string childID)
		{			
			parentId = null;
			bool found = false;
			
			switch (deviceSearchKey)
			{
				case DeviceSearchKeyType.DeviceId:
					string deviceId = deviceNode.GetDeviceId();
					// The key is uppercased and '#' becomes '\', so a key written with '#'
					// separators still contains an id written with '\'.
					found = deviceKey.ToUpper().Replace('#', '\\').Contains(deviceId.ToUpper());                   
					break;
				case DeviceSearchKeyType.ComPortName:
					if (ContainsPortName(deviceNode.GetFriendlyName(), deviceKey))
					{
						childID = deviceNode.GetDeviceId();
						found = true;
					}
					break;
				default:
					// An unlisted search kind counts as a match at once, leaving parentId null.
					return true;                                      
			}

			if (found)
			{
				return true;
			}

			IList<DeviceNode> children = deviceNode.GetChildren();
			foreach (DeviceNode child in children)
			{
				if (FindDevice(child, deviceKey, deviceSearchKey, out parentId, ref childID))
				{
					// Only the frame directly above the match finds parentId still null, so
					// callers get the direct parent. A match at the root itself leaves it null.
					if (parentId == null)
					{
						parentId = deviceNode.GetDeviceId();
					}
					return true;
				}
			}
			return false;
		}

		private static bool ContainsPortName(string friendlyName, string portName)
		{
			int index = friendlyName.IndexOf(portName, StringComparison.Ordinal);
			while (index >= 0)
			{
				int end = index + portName.Length;
				// A match counts only when no digit follows it, so "COM1" is not found inside
				// "COM10" but is found in "COM1)".
				if (end >= friendlyName.Length || !char.IsDigit(friendlyName[end]))
				{
					return true;
				}
				index = friendlyName.IndexOf(portName, index + 1, StringComparison.Ordinal);
			}
			return false;
		}
	}
}
