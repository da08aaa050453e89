using UnityEngine;

/// <summary>
/// Balance rules that turn spin speed and combo count into the nut's look, sound and bonus.
/// </summary>
public static class Parameter
{
	/// <summary>
	/// The face follows the spin speed: calm, then straining, then flat out.
	/// </summary>
	public static string GetNutFace(float speed)
	{
		float absSpeed = System.Math.Abs(speed);
		if (absSpeed < 10) {
			return "face01";
		}
		return absSpeed < 30 ? "face02" : "face03";
	}

	/// <summary>
	/// White without a combo, redder with each combo up to ten.
	/// </summary>
	public static Color GetNutColor(int comboCount)
	{
		float greenBlue = 1.0f - Mathf.Min(comboCount, 10) * 0.08f;
		return new Color(1.0f, greenBlue, greenBlue, 1.0f);
	}

	/// <summary>
	/// The rotate loop grows louder with the speed, full at 40.
	/// </summary>
	public static float GetRotateVolume(float absSpeed)
	{
		return Mathf.Clamp01(absSpeed / 40.0f);
	}

	/// <summary>
	/// Each combo adds 2 to the climb speed per combo counted, up to ten.
	/// </summary>
	public static float GetComboBonusSpeed(int comboCount)
	{
		return Mathf.Min(comboCount, 10) * 2.0f;
	}
}
