/*
 * Drives the tutorial from its menu button and asserts on the text HostRun.Run prints. Each show
 * command's output follows its echoed command line, so expected text is spelled with those exact
 * lines. Hand rebuilds the block that show Hand prints.
 */
using System;
using Xunit;

namespace Big2.Tests
{
	/// <summary>The tutorial scene on the host: its lessons checked by DemoServerConnector.</summary>
	public class TutorialTests
	{
		static string Hand(params string[] cards)
		{
			// For example, Hand("D3", "H3") gives the echoed command, a line reading Hand, then
			// each card on its own line indented two spaces, every line ending with
			// Environment.NewLine.
			return "> show Hand" + Environment.NewLine + "Hand" + Environment.NewLine + "  " + string.Join(Environment.NewLine + "  ", cards) + Environment.NewLine;
		}

		[Fact]
		public void LessonOneRefusesAPairThenDealsLessonTwoASecondAfterAStraight()
		{
			HostRun.NewPrefs();
			string output = HostRun.Run(
				"click TutorialButton", "wait 1.1", "show Hand",
				"click D4", "click H4", "click PlayButton", "show InGameAlert", "show MessageL2", "show Hand",
				"click D3", "click D4", "click D5", "click CA", "click S2", "click PlayButton", "show MessageL2",
				"wait 0.3", "show Hand", "wait 0.9", "show MessageL2", "show Hand");
			string[] lesson1 = { "D3", "H3", "D4", "H4", "D5", "CJ", "CQ", "HK", "CA", "S2" };
			// The refused pair leaves the lesson message and all ten cards as they were.
			Assert.Contains("ToastMessage \"Not a straight\"" + Environment.NewLine + "> show MessageL2" + Environment.NewLine + "MessageL2 \"Playing a Straight\"" + Environment.NewLine + Hand(lesson1), output);
			// Just after the straight, the five played cards are gone, but the next lesson has not
			// dealt yet.
			Assert.Contains("MessageL2 \"Good Job!\"" + Environment.NewLine + "> wait 0.3" + Environment.NewLine + Hand("H3", "H4", "CJ", "CQ", "HK"), output);
			// The next lesson's eleven-card hand appears only after the further 0.9 s wait.
			Assert.Contains("MessageL2 \"How about a Flush\"" + Environment.NewLine + Hand("D3", "H3", "C4", "H4", "D5", "C5", "CJ", "CQ", "HK", "CA", "S2"), output);
		}

		[Fact]
		public void TheHigherFlushLessonRefusesTheLowerFlush()
		{
			HostRun.NewPrefs();
			string output = HostRun.Run(
				"click TutorialButton", "wait 1.1",
				"click D3", "click D4", "click D5", "click CA", "click S2", "click PlayButton", "wait 1.2",
				"click C4", "click C5", "click CJ", "click CQ", "click CA", "click PlayButton", "wait 1.2",
				"click S3", "click S6", "click SJ", "click SA", "click S2", "click PlayButton", "show InGameAlert", "show MessageL2");
			// The spade flush is refused against the club flush before it, and the lesson message
			// stays the same.
			Assert.Contains("ToastMessage \"Flush are ranked by card ranks before suit, try again\"" + Environment.NewLine + "> show MessageL2" + Environment.NewLine + "MessageL2 \"now play the higher Flush\"", output);
		}
	}
}
