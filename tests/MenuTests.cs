/*
 * Checks the splash scene's pulsing logo and its timed load of the menu, and the menu's swipe,
 * zone return, one-time logging and quit on Escape.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : Play {
	[Fact]
	public void SplashPulsesTheLogoThenLoadsTheMenuAfterOneSecond() {
		Run("wait 0.4");
		float first = Find<Renderer>("Logo").material.GetFloat("_Sat");
		Run("wait 0.4");
		float second = Find<Renderer>("Logo").material.GetFloat("_Sat");
		Assert.InRange(first, 0f, 4f);
		Assert.InRange(second, 0f, 4f);
		Assert.NotEqual(first, second);
		Assert.Equal(0, Application.loadedLevel);
		Run("wait 0.3");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuLogsOnceSwipesReturnsToTheWorldsZoneAndQuitsOnEscape() {
		Run("load 1", "wait 0.6", "down 600 240", "move 200 240", "up 200 240", "wait 1");
		Assert.InRange(Find<Camera>("Main Camera").transform.position.x, 300f, 340f);

		MainMenu.returnToZone = 1;
		Run("load 1", "wait 0.6");
		Assert.Equal(600f, Find<Camera>("Main Camera").transform.position.x);
		// Across both menu loads, Initialize and View must each be logged exactly once.
		Assert.Single(Regex.Matches(Log, "HandyLog Initialize"));
		Assert.Single(Regex.Matches(Log, "HandyLog View"));

		// Escape on the menu must make Host.Do report false.
		Assert.False(Host.Do("key Escape"));
	}
}
