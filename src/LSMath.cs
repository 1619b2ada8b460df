/// <summary>
/// Linearly maps a value from one range to another. For example, 5 in 0..10 mapped to 0..100 gives
/// 50.
/// </summary>
public static class LSMath
{
	public static int Map(int val, int in_min, int in_max, int out_min, int out_max)
	{
		// Integer division truncates, so Map(1, 0, 3, 0, 10) gives 10 / 3 = 3. Equal input bounds
		// throw DivideByZeroException.
		return (val - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
	}

	public static float Map(float val, float in_min, float in_max, float out_min, float out_max)
	{
		return (val - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
	}

	public static double Map(double val, double in_min, double in_max, double out_min, double out_max)
	{
		return (val - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
	}
}
