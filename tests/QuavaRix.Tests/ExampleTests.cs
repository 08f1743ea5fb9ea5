using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests
{
	[Fact]
	public void ScriptedPlayStartsARunThatScoresAndChangesLane()
	{
		Game.Fresh();
		StringWriter output = new StringWriter();
		Program.Play(new StringReader("click Play\nwait 8\nleft\nup\nwait 0.3\nwait 5\n"), output);
		string[] status = output.ToString().Split('\n').Where(l => l.StartsWith("> ")).ToArray();

		Assert.Contains("| lane 1 |", status[1]);
		Assert.Contains("| lane 0 |", status[2]);
		Assert.Contains("running", status[5]);
		Assert.DoesNotContain("height 0.0", status[4]);
		float score = float.Parse(status[5].Split('|')[1].Replace("score", "").Trim());
		Assert.True(score > 100, status[5]);
		Assert.Contains("HUD: Go", Game.Log);
	}
}
