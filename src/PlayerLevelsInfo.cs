/// <summary>
/// Coefficients of the player level thresholds, loaded from levels.xml.
/// </summary>
public class PlayerLevelsInfo
{
	public float levelAMod;
	public float levelBMod;
	public float levelCMod;
	public float levelZMod;
	public float levelPow;
}
