// Stand-in for the licence dongle's interface. There is no dongle here: every right is refused.
public class SoftKeyPWD
{
	static SoftKeyPWD s_instance = new SoftKeyPWD();

	public static SoftKeyPWD Instance() { return s_instance; }

	public bool HasRight(string right) { return false; }
}
