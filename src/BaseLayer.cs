/*
 * Base MonoBehaviour for layers. It subscribes to "LoadedComplate" in Awake, unsubscribes on the
 * first delivery, and forwards that delivery to the OnLoadedComplete hook, so a subclass reacts to
 * the scene finishing its load. It also swaps Spine slot attachments for textures loaded from
 * StreamingAssets. One texture is kept per slot so the old one can be destroyed. Random clips play
 * through an AudioSource added to the Canvas.
 */
using mygame;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Slot = Spine.Slot;

public class BaseLayer : MonoBehaviour {
    protected Transform canvas = null;

    private string TransformName = "RandomSound";
    private AudioSource sound = null;
    /// <summary>
    /// Holds the texture now on each slot, so a later swap or OnDestroy can destroy it.
    /// </summary>
    private Dictionary<Slot, Texture2D> _cache = new Dictionary<Slot, Texture2D>();

    protected virtual void Awake() {
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("LoadedComplate", LoadedComplete);
    }

    protected virtual void Start() {
        canvas = GameObject.Find("Canvas").transform;
        // The AudioSource is added only when the Canvas has no child named RandomSound; otherwise
        // sound stays null and playRandomSound does nothing.
        if (canvas.Find(TransformName) == null) {
            sound = canvas.gameObject.AddComponent<AudioSource>();
        }
    }

    protected virtual void OnDestroy() {
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("LoadedComplate", LoadedComplete);

        foreach (var item in _cache.Values) {
            DestroyImmediate(item);
        }
    }

    private void LoadedComplete(Notification no) {
        // The handler removes itself before calling the hook, so this layer runs OnLoadedComplete
        // from a single delivery.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("LoadedComplate", LoadedComplete);

        OnLoadedComplete();
    }

    protected virtual void OnLoadedComplete() {
    }

    protected void CreateAttachmentByTexture(Slot slot, string path) {
        if (slot == null) {
            Debug.LogError("slot is null!");
        }
        else {
            Debug.LogWarning("slot's name is" + slot + ", path = " + path);
        }

        // The callback runs after the load, not within this call, so a null slot is only logged
        // here and still reaches the callback.
        ResManager.Instance.LoadTexture2DFromStreamingAsset(path + ".png",
            (tt) => {
                if (_cache.ContainsKey(slot)) {
                    // The texture previously placed on this slot is destroyed before the new one
                    // replaces it in the cache.
                    DestroyImmediate(_cache[slot]);
                }

                SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(slot, tt);
                _cache[slot] = tt;
            });
    }

    protected void playRandomSound(string[] names) {
        if (sound != null && !sound.isPlaying) {
            var len = names.Length;
            // The upper bound is excluded, so three names give an index of 0, 1 or 2; names must
            // not be empty.
            var index = UnityEngine.Random.Range(0, len);

            var clip = Resources.Load<AudioClip>(names[index]);
            sound.clip = clip;
            sound.Play();
        }
    }
}
