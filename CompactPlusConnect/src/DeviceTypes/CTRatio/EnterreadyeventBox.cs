/*
 * Declares an empty internal class with no members or behavior.
 */
namespace CompactPlusConnect.DeviceTypes.CTRatio
{
	class EnterreadyeventBox
	{
	}
}
