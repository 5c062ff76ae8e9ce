internal sealed partial class _SmallBasicProgram
{
	// The game starts here, as the Small Basic program does.
	static void Main()
	{
		_Main();
	}
}
