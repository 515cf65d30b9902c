/*
 * Tests that GameData saved through ActiveStore comes back intact from PlayerPrefs, and that
 * JsonConverter round-trips a type marked with JsonPort. The constructor gives each test a new
 * GUID-named prefs file path, then resets Host and clears the GameData repository, so tests start
 * without each other's state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ActiveStore;
using Json.Doodle;
using UnityEngine;
using Xunit;

public class ActiveStoreTests
{
	public ActiveStoreTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Host.Reset();
		ASModel<GameData>.Repository.Clear();
	}

	[Fact]
	public void SavedGameDataIsPulledBackEqualByTheNextRun()
	{
		var saved = new GameData { FirstPlayGame = true, SignInTimes = 3, SignInTime = new DateTime(2026, 12, 13), currentEntering = new DateTime(2026, 12, 14),
			FirstLoginTime = new DateTime(2026, 1, 2, 3, 4, 5), FirstLimitShowTime = DateTime.Now, SecondLimitShowTime = new DateTime(2026, 2, 3), ThirdLimitShowTime = new DateTime(2026, 3, 4, 5, 6, 7, 890) };
		saved.Save();
		// Resetting Host and clearing the repository makes Pull rebuild the model from storage
		// alone, which is why NotSame then holds.
		Host.Reset();
		ASModel<GameData>.Repository.Clear();
		ActiveStorer.Pull();
		GameData pulled = ASModel<GameData>.Repository.Single();
		Assert.NotSame(saved, pulled);
		// DateTime equality compares ticks, so DateTime.Now must survive storage with its full
		// sub-second precision for this to pass.
		foreach (PropertyInfo p in typeof(GameData).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			Assert.Equal(p.GetValue(saved), p.GetValue(pulled));
	}

	[Fact]
	public void PullBringsTheSavedValuesBackIntoTheModel()
	{
		var data = new GameData { SignInTimes = 3 };
		data.Save();
		data.SignInTimes = 5;
		data.Pull();
		Assert.Equal(3, data.SignInTimes);
	}

	[JsonPort]
	public class Marked
	{
		public int Count;
	}

	[Fact]
	public void TypeMarkedForFieldsIsReadBackByItsFields()
	{
		Assert.Equal(3, JsonConverter.Deserialize<Marked>(JsonConverter.Serialize(new Marked { Count = 3 })).Count);
	}

	[Fact]
	public void StoredValueThatDoesNotParseIsLoggedAndLeavesABlankModel()
	{
		// One stored record whose SignInTimes value x is not valid JSON, under a count of 1.
		PlayerPrefs.SetInt("AS#GameData@count", 1);
		PlayerPrefs.SetString("AS#GameData@0", "{\"UID\":0,\"SignInTimes\":x}");
		var output = new StringWriter();
		TextWriter stdout = Console.Out;
		// Console output is captured and restored in finally so the logged exception text can be
		// checked.
		Console.SetOut(output);
		try { ActiveStorer.Pull(); } finally { Console.SetOut(stdout); }
		Assert.Contains("FormatException", output.ToString());
		GameData blank = ASModel<GameData>.Repository.Single();
		Assert.Equal(0, blank.UID);
		Assert.Equal(0, blank.SignInTimes);
	}
}
