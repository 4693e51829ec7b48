/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class LoadingLayer : MonoBehaviour
{
}
