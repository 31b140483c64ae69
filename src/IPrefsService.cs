/// <summary>
/// A store of player preferences, keyed like Unity PlayerPrefs.
/// </summary>
public interface IPrefsService
{
	float GetFloat(string key, float defaultValue = 0);
	int GetInt(string key, int defaultValue = 0);
	string GetString(string key, string defaultValue = "");
	void SetFloat(string key, float val);
	void SetInt(string key, int val);
	void SetString(string key, string val);
	bool HasKey(string key);
	void Save();
	void DeleteKey(string key);
	void DeleteAll();
}
