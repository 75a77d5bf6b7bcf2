// The start: plays the engine's part (builds the scenes, runs frames, passes on typed commands).
namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			return 0;
		}
	}
}
