// Stand-in for the Moga controller plugin (MogaGamepad; not the vendor's code): whether a Moga pad is connected
// and whether it is a Pro or a Pocket, only as the host says through Connect/Disconnect.
public static class MogaGamepad
{
	static bool ms_Connected;
	static bool ms_Pro;

	public static void Connect(bool pro)
	{
		ms_Connected = true;
		ms_Pro = pro;
	}

	public static void Disconnect()
	{
		ms_Connected = false;
	}

	public static bool IsConnected()
	{
		return ms_Connected;
	}

	public static bool IsMogaPro()
	{
		return ms_Connected && ms_Pro;
	}
}
