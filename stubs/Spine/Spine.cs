// Stand-in for the Spine runtime's skeleton, slots, attachments and animation state (Spine is not on this machine).
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        /// <summary>
        /// Slots are internal here; Spine's Skeleton exposes its slots and bones publicly and can
        /// also find bones.
        /// </summary>
        internal readonly List<Slot> slots = new List<Slot>();

        public Slot FindSlot(string slotName) { return slots.Find(s => s.name == slotName); }
    }

    public class Slot
    {
        internal readonly string name;
        public float r = 1, g = 1, b = 1, a = 1;

        public override string ToString() { return name; }

        public Slot(string name)
        {
            this.name = name;
            // Every slot here starts with a region attachment of its own name, whereas Spine gives
            // a slot its setup-pose attachment, which can be none.
            Attachment = new RegionAttachment(name);
        }

        public Attachment Attachment { get; set; }
    }

    public abstract class Attachment
    {
        protected Attachment(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class RegionAttachment : Attachment
    {
        public float x, y;
        public float[] offset = new float[8];

        public RegionAttachment(string name) : base(name) { }

        public object RendererObject { get; set; }
        public string Path { get; set; }
        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float[] UVs { get; } = new float[8];

        // Corners in the order bottom-left, upper-left, upper-right, bottom-right; rotate turns the region 90 degrees.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            float[] c = rotate ? new[] { u2, v2, u, v2, u, v, u2, v } : new[] { u, v2, u, v, u2, v, u2, v2 };
            c.CopyTo(UVs, 0);
        }
    }

    public class MeshAttachment : Attachment
    {
        public int[] triangles;

        public MeshAttachment(string name) : base(name) { }

        public object RendererObject { get; set; }
        public string Path { get; set; }
        public int[] Bones { get; set; }
        public int[] Edges { get; set; }
        public int[] Triangles { get { return triangles; } set { triangles = value; } }
        public float[] Vertices { get; set; }
        public int WorldVerticesLength { get; set; }
        public int HullLength { get; set; }
        public bool RegionRotate { get; set; }
        public float RegionU { get; set; }
        public float RegionV { get; set; }
        public float RegionU2 { get; set; }
        public float RegionV2 { get; set; }
        public float[] RegionUVs { get; set; }
        public float[] UVs { get; private set; }

        // Maps each region UV (0..1 within the region) into the texture's [RegionU, RegionU2] x [RegionV, RegionV2].
        public void UpdateUVs()
        {
            float[] r = RegionUVs ?? new float[0];
            float w = RegionU2 - RegionU, h = RegionV2 - RegionV;
            UVs = new float[r.Length];
            for (int i = 0; i + 1 < r.Length; i += 2)
            {
                UVs[i] = RegionRotate ? RegionU + r[i + 1] * w : RegionU + r[i] * w;
                UVs[i + 1] = RegionRotate ? RegionV + h - r[i] * h : RegionV + r[i + 1] * h;
            }
        }
    }

    public enum TextureWrap { ClampToEdge }

    public class AtlasPage
    {
        public string name;
        public int width, height;
        public TextureWrap uWrap, vWrap;
        public object rendererObject;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public int width, height, originalWidth, originalHeight;
        public bool rotate;
    }

    /// <summary>
    /// Animation, loop and time are internal fields here, whereas Spine's TrackEntry exposes them
    /// as public properties.
    /// </summary>
    public class TrackEntry
    {
        internal string animation;
        internal bool loop, done;
        internal float time, length;

        public event AnimationState.TrackEntryDelegate Complete;

        internal void RaiseComplete() { if (Complete != null) Complete(this); }

        // As Spine's: the animation's name.
        public override string ToString() { return animation; }
    }

    /// <summary>
    /// Only GetCurrent, SetAnimation, Update and Complete exist here; Spine's AnimationState also
    /// has AddAnimation, ClearTracks, Apply and other events such as Start and End.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        readonly System.Func<string, float> lengthOf;

        internal AnimationState(System.Func<string, float> lengthOf) { this.lengthOf = lengthOf; }

        public event TrackEntryDelegate Complete;

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out var e) ? e : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { animation = animationName, loop = loop, length = lengthOf(animationName) };
            tracks[trackIndex] = e;
            return e;
        }

        // Complete fires (the entry's first, then the state's) each time an animation reaches its end:
        // a looping one every length, a single one once.
        public void Update(float delta)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry e = pair.Value;
                if (e.done || e.length <= 0) continue;
                float before = e.time;
                e.time += delta;
                int ends = (int)((e.time + 1e-4f) / e.length) - (int)((before + 1e-4f) / e.length);
                if (!e.loop && ends > 0) { ends = 1; e.done = true; }
                for (int i = 0; i < ends && tracks.TryGetValue(pair.Key, out var now) && now == e; i++)
                {
                    e.RaiseComplete();
                    if (Complete != null) Complete(e);
                }
            }
        }
    }
}
