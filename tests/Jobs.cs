using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the player's own scenes and typed input, as a user runs it.
public class Jobs
{
	static Player Start() => new Player(Directory.CreateTempSubdirectory("ARShowcase-test-").FullName);

	[Fact]
	public void Intro_flag_sets_the_language_and_opens_the_menu()
	{
		Script_SwipeMenu.currItem = 1;
		var player = Start();
		var shown = player.Run("click 420 900");
		Assert.Equal("ENG", Script_Intro.myLang);
		Assert.Contains("level ARShowcase_Menu", shown);
		Assert.Contains(") Barcellona sofa", shown);
		Assert.Contains(") Leather and steel sofa, in three finishes.", shown);
	}
}
