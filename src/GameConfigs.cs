/*
 * Singleton holding two in-session option tables, one for magic items and one for the character's
 * outfit. Both are keyed by the string constants here and start at 1 for every key. The clear
 * methods reset the values without changing the key set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfigs : SingleTon<GameConfigs>
{
	public const string stickSharpe = "stickSharpe";
	public const string stickColor = "stickColor";
	public const string crystalSharpe = "crystalSharpe";
	public const string crystalColor = "crystalColor";
	public const string andrinaTop = "top";
	public const string andrinaBottom = "bottom";
	public const string andrinaCloak = "cloak";
	public const string andrinaBag = "bag";

	/// <summary>
	/// key为物件名称，值有1,2,3.1代表默认，2代表白色外表，3代表巫毒物件
	/// </summary>
	public Dictionary<string, int> magicData = new Dictionary<string, int> ();
	public Dictionary<string, int> andrinaData = new Dictionary<string, int> ();

	public GameConfigs ()
	{
		// Add throws on a duplicate key, so each key is listed once; the clear methods below use
		// the indexer, which only overwrites.
		magicData.Add (stickSharpe, 1);
		magicData.Add (stickColor, 1);
		magicData.Add (crystalSharpe, 1);
		magicData.Add (crystalColor, 1);

		andrinaData.Add (andrinaTop, 1);
		andrinaData.Add (andrinaBottom, 1);
		andrinaData.Add (andrinaCloak, 1);
		andrinaData.Add (andrinaBag, 1);
	}

	public void clearMagicData ()
	{
		magicData [stickSharpe] = 1;
		magicData [stickColor] = 1;
		magicData [crystalSharpe] = 1;
		magicData [crystalColor] = 1;
	}

	public void clearAndrinaData ()
	{
		andrinaData [andrinaTop] = 1;
		andrinaData [andrinaBottom] = 1;
		andrinaData [andrinaCloak] = 1;
		andrinaData [andrinaBag] = 1;
	}
}
