// Stands in for the Spine runtime: skeleton data knows the animation names of its JSON, and an
// AnimationState keeps which animation each track plays. Nothing is posed or drawn.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public int TrackIndex { get; internal set; }
    }

    public class AnimationState
    {
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public void ClearTracks() { tracks.Clear(); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop, TrackIndex = trackIndex };
        }

        // Null when nothing plays on the track.
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }
    }

    // Named by the texture loader interface in LuaStatic.cs.
    public class AtlasPage
    {
        public string name;
    }

    // Named by MeshGeneratorDelegate in LuaStatic.cs; the stand-in builds no meshes.
    public class MeshGenerator
    {
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        SkeletonData data;

        // Read once from the skeleton JSON: one animation per key of its "animations" object.
        public SkeletonData GetSkeletonData()
        {
            if (data == null)
            {
                data = new SkeletonData();
                using (JsonDocument doc = JsonDocument.Parse(skeletonJSON.text))
                {
                    if (doc.RootElement.TryGetProperty("animations", out JsonElement animations))
                    {
                        foreach (JsonProperty p in animations.EnumerateObject()) data.Animations.Add(new Animation(p.Name));
                    }
                }
            }
            return data;
        }
    }

    public class SkeletonGraphic : MonoBehaviour, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        AnimationState state;
        Skeleton skeleton;

        public AnimationState AnimationState
        {
            get { return state ?? (state = new AnimationState(skeletonDataAsset.GetSkeletonData())); }
        }

        public Skeleton Skeleton
        {
            get { return skeleton ?? (skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData())); }
        }
    }
}
