using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementsTests
{
	const string Unlock1 = "CgkI8MvMhPYREAIQAg", Unlock2 = "CgkI8MvMhPYREAIQAw";
	// SG01_Collectibles of 20 steps, SG01_11 of 10 (stubs/GooglePlayGames/GooglePlayAchievements.txt)
	const string Steps20 = "CgkI8MvMhPYREAIQDg", Steps10 = "CgkI8MvMhPYREAIQDw";

	public AchievementsTests()
	{
		// The data folder gets a new GUID in its name, so it holds no PlayerPrefs.json yet and
		// PlayerPrefs start empty for the preference reload below.
		Achievements.Done();
		Engine.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ach-tests-" + System.Guid.NewGuid()));
		PlayGameServices.Reset();
		PlayerPreferences.ReloadPlayerPrefs();
	}

	// state (0 unlocked, 1 locked) and completed steps on the server
	static string Server(string id)
	{
		// For example "1:9" is a locked achievement with nine steps completed, and "0:0" an
		// unlocked one without steps.
		GPGAchievementMetadata a = PlayGameServices.getAllAchievementMetadata().Find(x => x.achievementId == id);
		return a.state + ":" + a.completedSteps;
	}

	// the menu's login swapping Login for Achievements and listing them is in MenuTests
	[Fact]
	public void AfterTheMenuLoginUnlocksAreUploaded()
	{
		MenuScene.Start();
		MenuScene.Tap("GoogleLogin_Button");
		Assert.True(Achievements.IsUserLogged());
		Achievements.UnlockAchievement(E_AchievementID.SG01_01);
		Achievements.UploadAchievements(true, true);
		Engine.RunFor(0.5f);
		Assert.Equal("0:0", Server(Unlock1));
	}

	[Fact]
	public void ProgressOnlyGrowsAndIsClamped()
	{
		// Before Init the call is expected to leave the achievement locked, even at full progress.
		Achievements.SetAchievementProgress(E_AchievementID.SG01_01, 1f);
		Assert.False(Achievements.IsAchievementUnlocked(E_AchievementID.SG01_01));

		Achievements.Init();
		// After Init progress only grows: 0.3 after 0.5 keeps 0.5, and 1.5 unlocks it. A -0.2 on
		// an untouched achievement is kept as 0, and none of this may log a failed assert.
		Achievements.SetAchievementProgress(E_AchievementID.SG01_01, 0.5f);
		Achievements.SetAchievementProgress(E_AchievementID.SG01_01, 0.3f);
		Assert.Equal(0.5f, Achievements.GetAchievementProgress(E_AchievementID.SG01_01));
		Achievements.SetAchievementProgress(E_AchievementID.SG01_01, 1.5f);
		Assert.True(Achievements.IsAchievementUnlocked(E_AchievementID.SG01_01));
		Achievements.SetAchievementProgress(E_AchievementID.SG01_02, -0.2f);
		Assert.Equal(0f, Achievements.GetAchievementProgress(E_AchievementID.SG01_02));
		Assert.DoesNotContain("Assert failed", Engine.Log);
	}

	[Fact]
	public void SyncIncrementsByWholeStepsLeavingShortStepsForLater()
	{
		StoreToGooglePlayServant.reconnectApiClient();
		Achievements.Init();
		// Only whole steps are uploaded: 0.47 of 20 steps is 9.4, sent as 9, and 0.05 of 10 steps
		// is 0.5, sent as 0. The state 1 means both stay locked.
		Achievements.SetAchievementProgress(E_AchievementID.SG01_Collectibles, 0.47f);
		Achievements.SetAchievementProgress(E_AchievementID.SG01_11, 0.05f);
		Achievements.UploadAchievements(true, false);
		Engine.RunFor(0.5f);
		Assert.Equal(new[] { "1:9", "1:0" }, new[] { Server(Steps20), Server(Steps10) });

		// 0.25 now gives 2.5 of 10 steps, so 2 are sent, while the other achievement's 9 steps
		// stay as they were.
		Achievements.SetAchievementProgress(E_AchievementID.SG01_11, 0.25f);
		Achievements.UploadAchievements(true, false);
		Engine.RunFor(0.5f);
		Assert.Equal(new[] { "1:9", "1:2" }, new[] { Server(Steps20), Server(Steps10) });
	}

	[Fact]
	public void FailedRequestsMakeAchievementsEligibleAgain()
	{
		StoreToGooglePlayServant.reconnectApiClient();
		Achievements.Init();
		Achievements.UnlockAchievement(E_AchievementID.SG01_02);
		Achievements.SetAchievementProgress(E_AchievementID.SG01_Collectibles, 0.5f);
		// With every request failing, the server keeps both achievements locked with no steps.
		PlayGameServices.RequestsFail = true;
		Achievements.UploadAchievements(true, false);
		Engine.RunFor(0.5f);
		Assert.Equal(new[] { "1:0", "1:0" }, new[] { Server(Unlock2), Server(Steps20) });

		// The same upload, with nothing changed locally, now sends the unlock and 10 steps (0.5 of
		// 20), so the failed requests did not use up their achievements.
		PlayGameServices.RequestsFail = false;
		Achievements.UploadAchievements(true, false);
		Engine.RunFor(0.5f);
		Assert.Equal(new[] { "0:0", "1:10" }, new[] { Server(Unlock2), Server(Steps20) });
	}

	[Fact]
	public void DisconnectAnswersAPendingConnectAndSignsOut()
	{
		// The service is built and started by hand with its own coroutine runner, and stopped with
		// Done at the end.
		Achievements_Google service = new Achievements_Google();
		service.Init(new GameObject("runner").AddComponent<CoroutineRunner>());
		StoreToGooglePlayServant.reconnectApiClient();
		List<bool> answers = new List<bool>();
		bool disconnected = false;
		// The connect is answered within this call, with no frames run. Calling Disconnect from
		// the callback while the connect is still pending makes it answer a second time, with
		// false, and Disconnect returns true.
		service.Connect(delegate(bool ok)
		{
			answers.Add(ok);
			if (ok)
				disconnected = service.Disconnect();
		});
		Assert.Equal(new[] { true, false }, answers);
		Assert.True(disconnected);
		Assert.False(PlayGameServices.isSignedIn());
		// signed out with nothing pending
		Assert.False(service.Disconnect());
		service.Done();
	}

	[Fact]
	public void NoneServiceKeepsProgressLocally()
	{
		// Init takes no runner here, and the connect succeeds at once. Progress only grows: 0.2
		// after 0.4 is refused with false, and the upload leaves 0.4 in place. Disconnect reports
		// false.
		Achievements_None service = new Achievements_None();
		service.Init(null);
		bool connected = false;
		service.Connect(delegate(bool ok) { connected = ok; });
		Assert.True(connected && service.IsConnected());
		Assert.True(service.SetAchievementProgress(E_AchievementID.SG01_DLC, 0.4f));
		Assert.False(service.SetAchievementProgress(E_AchievementID.SG01_DLC, 0.2f));
		service.UploadAchievementsProgresses(false);
		Assert.Equal(0.4f, service.GetAchievementProgress(E_AchievementID.SG01_DLC));
		Assert.False(service.Disconnect());
	}
}
