// Stand-in for the Google Play Games plugin's achievement metadata and option enums (not the plugin's code).
public class GPGAchievementMetadata
{
	public string achievementId;
	// 0 unlocked, 1 revealed, 2 hidden
	public int state;
	// 0..1
	public double progress;
	// 0 for an achievement that is unlocked at once
	public int numberOfSteps;
	public int completedSteps;

	internal object MemberwiseCopy()
	{
		return MemberwiseClone();
	}
}

public enum GPGToastPlacement
{
	Top,
	Bottom,
}

public enum GPGSnapshotConflictPolicy
{
	MOST_RECENTLY_MODIFIED,
}
