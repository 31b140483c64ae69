using UnityEngine;

namespace MF
{
	/// <summary>
	/// What the device is, from its model name.
	/// </summary>
	public static class RuntimePlatform
	{
		public static bool IsAmazonFireTV
		{
			get { return SystemInfo.deviceModel.StartsWith("Amazon AFT"); }
		}
	}
}
