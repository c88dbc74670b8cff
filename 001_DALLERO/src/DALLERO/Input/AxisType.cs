namespace DALLERO.Input
{
	/// <summary>
	/// Where a joystick axis rests, as Calibrate finds it: Half at the centre, Full near 1, Zero
	/// near 0.
	/// </summary>
	public enum AxisType
	{
		Half,
		Full,
		Zero
	}
}
