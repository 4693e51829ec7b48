using UnityEngine;

public class MyScenesConfigs
{
	/// <summary>
	/// There are six level scenes but only five opening scenes, so an index of 5 is valid for
	/// LevelScenes and out of range for LevelOpeningScenes.
	/// </summary>
	public static string[] LevelScenes = new string[] { "Level1", "Level2", "Level3", "Level4", "Level5", "Level6" };
	public static string[] LevelOpeningScenes = new string[] { "Level1OpeningScene", "Level2OpeningScene", "Level3OpeningScene", "Level4OpeningScene", "Level5OpeningScene" };


	/// <summary>
	/// The home scene.
	/// </summary>
	public const string HomeScene = "HomeScene";
	/// <summary>
	/// The loading scene.
	/// </summary>
	public const string LoadingScene = "LoadingScene";
	/// <summary>
	/// The story scene.
	/// </summary>
	public const string StoryScene = "StoryScene";
	/// <summary>
	/// The opening scene.
	/// </summary>
	public const string OpeningScene = "OpeningScene";
	/// <summary>
	/// The map scene.
	/// </summary>
	public const string MapScene = "MapScene";
}
