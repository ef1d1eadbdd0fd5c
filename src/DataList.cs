/// <summary>
/// Holds string constants used as save keys, so every caller reads and writes the same PlayerPrefs
/// entry under one spelling.
/// </summary>
public class DataList
{
	public const string LAST_LEVEL_UNLOCKED = "LastLevelUnlocked";
	public const string LAST_STATE_UNLOCKED = "LastStateUnlocked";
	public const string WAVE_INDEX = "WaveIndex";
	public const string STATE_INDEX = "StateIndex";
	public const string CURRENT_COINS = "CURRENT_COINS_KEY";
	public const string CURRENT_SCORE = "CURRENT_SCORE_KEY";
	public const string TOTAL_COINS = "TOTAL_COIN_KEY";
	public const string TOTAL_SCORE = "TOTAL_SCORE_KEY";
}
