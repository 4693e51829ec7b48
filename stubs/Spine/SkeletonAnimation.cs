// Stand-in for the Spine runtime's Unity component that plays a skeleton (Spine is not on this machine).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // The skeleton data are art and not here: the scene gives the slot names ("a,b,c") and the
        // animation lengths ("name:seconds,name:seconds"; 1 s for one not listed).
        public string slotNames = "";
        public string animationLengths = "";
        // The animation started when the skeleton is built (on first use), as the inspector's Animation Name and Loop.
        public string animationName = "";
        public bool loop;
        public float timeScale = 1;

        [System.NonSerialized] Skeleton _skeleton;
        [System.NonSerialized] AnimationState _state;

        public Skeleton skeleton { get { Build(); return _skeleton; } }
        public AnimationState state { get { Build(); return _state; } }
        public AnimationState AnimationState { get { return state; } }

        void Update() { state.Update(Time.deltaTime * timeScale); }

        void Build()
        {
            if (_skeleton != null) return;
            _skeleton = new Skeleton();
            foreach (string s in (slotNames ?? "").Split(','))
                if (s.Trim() != "") _skeleton.slots.Add(new Slot(s.Trim()));
            var lengths = new Dictionary<string, float>();
            foreach (string s in (animationLengths ?? "").Split(','))
            {
                int i = s.LastIndexOf(':');
                if (i > 0) lengths[s.Substring(0, i).Trim()] = float.Parse(s.Substring(i + 1), CultureInfo.InvariantCulture);
            }
            _state = new AnimationState(n => lengths.TryGetValue(n, out float l) ? l : 1f);
            if (!string.IsNullOrEmpty(animationName)) _state.SetAnimation(0, animationName, loop);
        }
    }
}
