/*
 * Declares a BaseLevelManager subclass that adds no members of its own.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Plugins;
using Spine;
using Spine.Unity;



public class Level2Manager :  BaseLevelManager {

}
