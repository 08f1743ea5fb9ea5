/*
 * Plays one scripted session from a fresh game, then checks the log and the output for a refused
 * click, a glide time, a nonzero score and a lane readout.
 */
using System.IO;
using Xunit;

public class ExampleTests
{
	[Fact]
	public void HostShowsLabelsClicksOnlyWhatIsShownAndHoldsSpaceThroughWaits()
	{
		Game.Fresh();
		StringWriter output = new StringWriter();
		Program.Play(new StringReader("click Play\nwait 9\nclick FastPlay\nup\nspace\nwait 1.5\nshow Panel_GameHUD\nleft\n"), output);

		Assert.Contains("Nothing to click named FastPlay", Game.Log);
		Assert.True(Game.Stat("Run_Glide_Time") > 0.5f, "glided " + Game.Stat("Run_Glide_Time"));
		Assert.Matches("GUI_Score: [1-9]", Game.Log);
		Assert.Contains("| lane 0 |", output.ToString());
	}
}
