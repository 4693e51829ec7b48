/*
 * Supplies the level-one opening's two lines of dialogue, each paired by index with a voice clip
 * path.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level1OpeningUI : LevelOpeningUI {

    public SkeletonAnimation andrina;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    override protected void InitText()
    {
        // Entry i of sounds goes with entry i of words, so the two arrays must stay in step.
        words = new string[] { "Why can’t I control the ice? All my family members can. Maybe I don’t belong here…", "Oh, no! Stop thinking about it! Cheer up, Andrina!" };
        sounds = new string[] { "sounds/levels/level1/1", "sounds/levels/level1/2" };
    }
}
