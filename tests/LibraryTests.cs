/*
 * Checks several small shared helpers, each against an engine reset to its own temporary
 * directory: the license checker's asynchronous check and purchase, the generic queue,
 * string-to-byte conversion, calls through the Android Java bridge, the list of saved keys and
 * save files, the first collider hit along a ray, and the upscaling camera's image blit.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	public LibraryTests()
	{
		// xUnit builds a new instance for every test, so the GUID gives each test a directory of
		// its own.
		Engine.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lib-tests-" + System.Guid.NewGuid()));
	}

	[Fact]
	public void LicenseCheckAndPurchaseFinishThroughTheChecker()
	{
		LicenseChecker.AsyncLicenseCheck check = LicenseChecker.Instance.CheckIfLicensed();
		LicenseChecker.AsyncPurchase purchase = LicenseChecker.Instance.BuyLicense();
		Engine.RunFrames(2);

		Assert.True(check.IsDone && check.Succeeded && check.Licensed);
		Assert.True(purchase.IsDone && purchase.Succeeded);
		// a finished operation is not handed out again
		Assert.NotSame(check, LicenseChecker.Instance.CheckIfLicensed());
	}

	[Fact]
	public void QueueKeepsOrderAndEmptiesToDefault()
	{
		var queue = new Queue<string>();
		queue.Enqueue("a");
		queue.Enqueue("b");
		Assert.Equal("a", queue.Dequeue());
		queue.Enqueue("c");
		// Trace: a and b go in, a comes out, and c goes in, which leaves b then c, printed front
		// first.
		Assert.Equal("(b, c)", queue.ToString());
		Assert.Equal("b", queue.Peek());
		// Count is unsigned, so the expected value must be 2u for Assert.Equal to compare values
		// of the same type.
		Assert.Equal(2u, queue.Count);
		queue.Dequeue();
		queue.Dequeue();
		Assert.True(queue.IsEmpty);
		// An empty queue returns the type's default, null for strings, instead of throwing.
		Assert.Null(queue.Dequeue());
		queue.Enqueue("d");
		Assert.Equal("(d)", queue.ToString());
		queue.Clear();
		Assert.Null(queue.Peek());
	}

	[Fact]
	public void StringBytesRoundTripDropsAnOddByte()
	{
		byte[] bytes = "{\"v\":1}é".GetBytes();
		Assert.Equal(16, bytes.Length);
		Assert.Equal("{\"v\":1}é", bytes.GetString());
		// The pairs 97,0 and 98,0 decode to a and b with the low byte first, and the unpaired 99
		// is dropped.
		Assert.Equal("ab", new byte[] { 97, 0, 98, 0, 99 }.GetString());
	}

	[Fact]
	public void PluginCallsReachThePluginInstanceAndItsHelper()
	{
		PlayGameServices.Reset();
		StoreToGooglePlayServant.setShowErrorDialogs(false);
		using (var plugin = new AndroidJavaClass("com.prime31.PlayGameServicesPlugin"))
			Assert.False(plugin.CallStatic<AndroidJavaObject>("instance").Get<AndroidJavaObject>("helper").Get<bool>("showErrorDialogs"));
		StoreToGooglePlayServant.restartPlayGameServices();
		Assert.True(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void AllGameKeysListEverySavedKeyAndSaveSlot()
	{
		var keys = AllGameKeys.Get().ToList();
		var files = AllGameKeys.GetFileNames();

		Assert.Equal(2 * System.Enum.GetValues(typeof(E_GameType)).Length, files.Count);
		Assert.Equal(Application.persistentDataPath + "/SaveGame" + E_GameType.SinglePlayer + 1, files[1]);
		Assert.Contains("SaveGame" + E_GameType.SinglePlayer + 0, keys);
		Assert.Contains("PlayerDataW" + E_GameType.SinglePlayer + E_WeaponType.PlasmaRifle + "ammo", keys);
		Assert.Contains("GCAchievement" + (Achievements.NUM_ACHS - 1), keys);
		Assert.DoesNotContain("GCAchievement" + Achievements.NUM_ACHS, keys);
		Assert.Contains("Collectible99", keys);
		Assert.Contains("GamepadLength9", keys);
	}

	[Fact]
	public void FirstCollisionOnRayIsTheNearestSolidOtherObject()
	{
		GameObject self = Box("self", 0, false);
		Box("trigger", 2, true);
		Box("far", 6, false);
		GameObject near = Box("near", 4, false);
		var ray = new Ray(new Vector3(0, 0, -5), Vector3.forward);

		// The boxes are unit cubes. Self is skipped and the trigger at z 2 is ignored, so near's
		// face at z 3.5 is hit first, 8.5 along the ray, ahead of far at 10.5 even though far was
		// created first.
		Assert.Same(near, CollisionUtils.FirstCollisionOnRay(ray, 15, self));
		// At length 8 near's face is out of reach, and the trigger, 6.5 along, still does not
		// count.
		Assert.Null(CollisionUtils.FirstCollisionOnRay(ray, 8, self));
		Assert.Same(self, CollisionUtils.FirstCollisionOnRay(ray, 15, null));
	}

	[Fact]
	public void AuxCamBlitsOnlyWithItsTexture()
	{
		var cam = new GameObject("cam").AddComponent<UpscalingAuxCam>();
		// OnRenderImage is non-public, so it is reached by reflection and called with a source and
		// a destination, as the engine would call it.
		MethodInfo render = typeof(UpscalingAuxCam).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic);
		var src = new RenderTexture(2, 2, 0);
		var dst = new RenderTexture(2, 2, 0);
		var tex = new RenderTexture(2, 2, 0);

		render.Invoke(cam, new object[] { src, dst });
		Assert.False(dst.IsCopyOf(tex));
		cam.m_RenderTex = tex;
		render.Invoke(cam, new object[] { src, dst });
		// Once m_RenderTex is set, dst becomes a copy of it rather than of src.
		Assert.True(dst.IsCopyOf(tex));
	}

	static GameObject Box(string name, float z, bool trigger)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(0, 0, z);
		var box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one;
		box.isTrigger = trigger;
		return go;
	}
}
