/*
 * Boots the player to Title, taps start, and checks that Title and Cage were both reached.
 */
using Xunit;

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void StartBootsThroughAssetBundleLoadToTitleAndTapIntoCage()
		{
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\n");
			Assert.Contains("scene Title", output);
			Assert.Contains("scene Cage", output);
		}
	}
}
