// Stand-in for the Google Play Games plugin's Java side (not the plugin's code): the classes
// "com.prime31.PlayGameServicesPlugin" (static instance(); init() and field helper on the instance) and "com.prime31.GameHelper"
// (setShowErrorDialogs, reconnectClient), bound to these C# types through AndroidJavaClass.Register when the
// stand-in assembly loads. init and reconnectClient sign the user in.
using System.Runtime.CompilerServices;
using UnityEngine;

class PlayGameServicesPlugin
{
	static PlayGameServicesPlugin s_Instance = new PlayGameServicesPlugin();

	public GameHelper helper = new GameHelper();

	[ModuleInitializer]
	internal static void RegisterJavaClasses()
	{
		AndroidJavaClass.Register("com.prime31.PlayGameServicesPlugin", typeof(PlayGameServicesPlugin));
		AndroidJavaClass.Register("com.prime31.GameHelper", typeof(GameHelper));
	}

	public static PlayGameServicesPlugin instance()
	{
		return s_Instance;
	}

	public void init()
	{
		helper.reconnectClient();
	}
}

class GameHelper
{
	public bool showErrorDialogs = true;

	public void setShowErrorDialogs(bool show)
	{
		showErrorDialogs = show;
	}

	public void reconnectClient()
	{
		PlayGameServices.SignIn();
	}
}
