/*
 * Adds nothing of its own; all behaviour comes from BaseLevelManager.
 */
using UnityEngine;

public class Level4Manager : BaseLevelManager
{

}
