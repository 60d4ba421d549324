using UnityEngine;

/// <summary>
/// The menu flow's saved coins, best distance and power-up stock. They are read back from
/// PlayerPrefs before first use and written by SaveData.
/// </summary>
public static class SaveManager
{
	private static readonly string[] keys = { "coinAmmount", "bestDistance", "extraSpeed", "shield", "sonicWave", "revive" };
	private static int[] values;

	public static int coinAmmount { get { return Get(0); } set { Set(0, value); } }
	public static int bestDistance { get { return Get(1); } set { Set(1, value); } }
	public static int extraSpeed { get { return Get(2); } set { Set(2, value); } }
	public static int shield { get { return Get(3); } set { Set(3, value); } }
	public static int sonicWave { get { return Get(4); } set { Set(4, value); } }
	public static int revive { get { return Get(5); } set { Set(5, value); } }

	//write every value to PlayerPrefs
	public static void SaveData()
	{
		Load();
		for(int i = 0; i < keys.Length; i++)
			PlayerPrefs.SetInt(keys[i], values[i]);
		PlayerPrefs.Save();
	}

	private static int Get(int index)
	{
		Load();
		return values[index];
	}

	private static void Set(int index, int value)
	{
		Load();
		values[index] = value;
	}

	//read the saved values once
	private static void Load()
	{
		if(values != null)
			return;

		values = new int[keys.Length];
		for(int i = 0; i < keys.Length; i++)
			values[i] = PlayerPrefs.GetInt(keys[i]);
	}
}
