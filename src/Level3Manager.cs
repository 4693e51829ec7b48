/*
 * Adds nothing to BaseLevelManager, so the level uses its inherited behaviour.
 */
using UnityEngine;

public class Level3Manager : BaseLevelManager
{

}
