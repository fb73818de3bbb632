// Stand-in for Spine's skeleton data, skeleton, bones, slots, attachments and atlas (Spine is not here; see README).
// No art is loaded: a blank skeleton has every animation, bone, slot and region asked for, so callers go on.
using System.Collections.Generic;

namespace Spine
{
	public class EventData
	{
		public string Name;
		public EventData(string name) { Name = name; }
	}

	public class Animation
	{
		public string Name;
		public float Duration;
		// The one event raised in the middle of each play (null: none).
		internal EventData eventData;
		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	public class SkeletonData
	{
		// Every blank animation lasts this long.
		const float BlankDuration = 0.5f;
		static readonly EventData meleeKey = new EventData("MeleeKey"), skillKey = new EventData("SkillKey");
		Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
		// The events the blank animations raise: the battle's hit keys.
		public List<EventData> Events = new List<EventData>(new EventData[] { meleeKey, skillKey });

		// The battle waits for the hit key of "attack" (MeleeKey) and of "skill", "callskill", "skill2" (SkillKey).
		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) return null;
			Animation a;
			if (!animations.TryGetValue(animationName, out a))
			{
				a = new Animation(animationName, BlankDuration);
				if (animationName == "attack") a.eventData = meleeKey;
				else if (animationName.Contains("skill")) a.eventData = skillKey;
				animations[animationName] = a;
			}
			return a;
		}
	}

	public class Bone
	{
		public float WorldX, WorldY;
	}

	public class Attachment
	{
		public string Name;
		public Attachment(string name) { Name = name; }
	}

	public class RegionAttachment : Attachment
	{
		public float x, y, rotation, width, height;
		public string Path;
		public RegionAttachment(string name) : base(name) { }
		public float X { get { return x; } set { x = value; } }
		public float Y { get { return y; } set { y = value; } }
		public float Rotation { get { return rotation; } set { rotation = value; } }
		// Nothing is drawn, so there are no vertex offsets to lay out.
		public void UpdateOffset() { }
	}

	public class Slot
	{
		public Attachment Attachment;
		public Slot(string name) { Attachment = new RegionAttachment(name); }
	}

	public class Skeleton
	{
		Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
		Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public Bone FindBone(string boneName)
		{
			Bone b;
			if (!bones.TryGetValue(boneName, out b)) bones[boneName] = b = new Bone();
			return b;
		}

		public Slot FindSlot(string slotName)
		{
			Slot s;
			if (!slots.TryGetValue(slotName, out s)) slots[slotName] = s = new Slot(slotName);
			return s;
		}
	}

	public class AtlasRegion
	{
		public int width, height;
	}

	public class Atlas
	{
		Dictionary<string, AtlasRegion> regions = new Dictionary<string, AtlasRegion>();

		public AtlasRegion FindRegion(string name)
		{
			AtlasRegion r;
			if (!regions.TryGetValue(name, out r)) regions[name] = r = new AtlasRegion();
			return r;
		}
	}

	public class Skin
	{
	}

	public class AtlasAttachmentLoader
	{
		Atlas atlas;
		public AtlasAttachmentLoader(Atlas atlas) { this.atlas = atlas; }

		public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
		{
			AtlasRegion r = atlas.FindRegion(path);
			RegionAttachment a = new RegionAttachment(name);
			a.Path = path;
			a.width = r.width;
			a.height = r.height;
			return a;
		}
	}
}
