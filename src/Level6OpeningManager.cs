/*
 * Adds nothing to the base manager. Level 6 leaves through Go2Map, which supplies its own map
 * assets.
 */
using UnityEngine;

public class Level6OpeningManager : LevelOpeningManager
{
}
