/*
 * Plays a scripted story clip by clip on a dialog panel. LoadStory resets the clip list and the
 * background, then Next runs each clip's command through its handler. Clips that place, remove,
 * move or turn heads, or that change the background, chain straight into the next clip; dialogue
 * lines and timed effects stop and wait for another Next call. Heads are copies of a template,
 * held in a six-slot array addressed by the clip's one-based index.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryView : MonoBehaviour
{
	/// <summary>
	/// One-based clip index n maps to slot n - 1 here and in headPositions, so indices run from 1
	/// to 6, and headPositions needs an entry for each index a story uses.
	/// </summary>
	GameObject[] NPCHeads = new GameObject[6];
	public UITexture background;
	public UITexture foreground;
	public UILabel speaker;
	public UILabel dialogword;
	public GameObject dialogObject;
	public GameObject screenObject;
	public GameObject npcCopyOrigin;
	public Vector3[] headPositions;
	List<SStoryClip> clipList;
	int currentClip;
	CallBack onFinished;

	public string playerName;

	public void LoadStory(SStoryData story, CallBack onFinished)
	{
		Init();
		clipList = story.clips;
		currentClip = 0;
		this.onFinished = onFinished;
		
		Texture2D bg = Resources.Load("Story/BG/" + story.storyBg) as Texture2D;
		if (bg != null)
		{
			background.mainTexture = bg;
		}

		Next();
	}

	void Init()
	{
		playerName = PlayerController.GetInstance().GetSplayer().GetUserNickName();
	}

	public void Next()
	{
		// Scene-setting clips set autoNext, so HandleHeadShow, HeadShow, Say is handled by one
		// call: both heads appear and the line is shown, and the next call starts after the Say.
		bool autoNext = false;
		if (clipList != null && currentClip < clipList.Count)
		{
			SStoryClip clip = clipList[currentClip++];
			switch (clip.type)
			{
			case StoryCommand.Say:
				HandleSay(clip);
				break;
			case StoryCommand.HeadShow:
				autoNext = true;
				HandleHeadShow(clip);
				break;
			case StoryCommand.HeadFadein:
				HandleHeadFadein(clip);
				break;
			case StoryCommand.HeadHide:
				autoNext = true;
				HandleHeadHide(clip);
				break;
			case StoryCommand.HeadFadeOut:
				HandleHeadFadeout(clip);
				break;
			case StoryCommand.HeadMove:
				autoNext = true;
				HandleHeadMove(clip);
				break;
			case StoryCommand.ScreenFlash:
				HandleScreenFlash(clip);
				break;
			case StoryCommand.ScreenColor:
				HandleScreenColor(clip);
				break;
			case StoryCommand.DialogVibrate:
				HandleDialogVibrate(clip);
				break;
			case StoryCommand.ScreenVibrate:
				HandleScreenVibrate(clip);
				break;
			case StoryCommand.ChangeBackground:
				autoNext = true;
				HandleChangeBackground(clip);
				break;
			case StoryCommand.HeadInverse:
				autoNext = true;
				HandleHeadInverse(clip);
				break;
			}
		}
		else
		{
			// Reached once every clip has run, and straight away if no list was loaded.
			EndStory();
		}
		if (autoNext)
		{
			Next();
		}
	}

	public void EndStory()
	{
		onFinished();
	}

	void HandleSay(SStoryClip clip)
	{
		speaker.text = clip.name == null ? "" : clip.name.Replace("{name}", playerName);
		// The speaker label gets the plain player name, while the dialogue wraps it in a colour
		// tag; a null clip name leaves the speaker label empty.
		dialogword.text = clip.say.Replace("{name}", "[FEFD84]" + playerName + "[-]");
	}

	GameObject HandleHeadShow(SStoryClip clip)
	{
		GameObject head = Instantiate(npcCopyOrigin) as GameObject;
		int idx = clip.index;
		NPCHeads[idx - 1] = head;
		head.transform.parent = dialogObject.transform;
		head.transform.localPosition = headPositions[idx - 1];
		head.transform.localScale = new Vector3(1, 1, 1);
		head.SetActive(true);
		// Quaternion (0, 1, 0, 0) is a half turn about Y, so direct 1 shows the head mirrored; any
		// other value keeps the default facing.
		if (clip.direct == 1)
		{
			head.transform.localRotation = direction1;
		}
		else
		{
			head.transform.localRotation = direction2;
		}
		UITexture texture = head.GetComponent<UITexture>();
		Texture2D roleTexture = Resources.Load("Story/Role/" + clip.pic) as Texture2D;
		if (roleTexture != null)
		{
			texture.mainTexture = roleTexture;
		}
		texture.width = texture.mainTexture.width;
		texture.height = texture.mainTexture.height;
		return head;
	}

	void HandleHeadFadein(SStoryClip clip)
	{
		GameObject head = HandleHeadShow(clip);
		UITexture texture = head.GetComponent<UITexture>();
		texture.alpha = 0;
		TweenAlpha.Begin(head, 0.3f, 1);
	}

	void HandleHeadHide(SStoryClip clip)
	{
		int idx = clip.index;
		GameObject head = NPCHeads[idx - 1];
		head.SetActive(false);
		Destroy(head);
	}

	void HandleHeadFadeout(SStoryClip clip)
	{
		float time = 0.3f;
		int idx = clip.index;
		GameObject head = NPCHeads[idx - 1];
		TweenAlpha.Begin(head, time, 0);
		// Destroy waits the same 0.3 seconds so the fade finishes first, while the slot is cleared
		// at once for a new head.
		Destroy(head, time);
		NPCHeads[idx - 1] = null;
	}

	void HandleHeadMove(SStoryClip clip)
	{
		int idx = clip.index;
		int moveIdx = clip.moveIndex;

		GameObject head = NPCHeads[idx - 1];
		NPCHeads[idx - 1] = null;
		NPCHeads[moveIdx - 1] = head;
		head.transform.localPosition = headPositions[moveIdx - 1];
		// Rewrites the clip's index to the destination so HandleHeadInverse turns the head that
		// now sits there; the change stays on the clip object held in clipList.
		clip.index = clip.moveIndex;
		this.HandleHeadInverse(clip);
	}

	void HandleScreenFlash(SStoryClip clip)
	{

	}

	void HandleScreenColor(SStoryClip clip)
	{

	}

	void HandleDialogVibrate(SStoryClip clip)
	{
		// Shakes by 0.05 units on x and y for half a second and also vibrates the device.
		iTween.ShakePosition(dialogObject, new Vector3(0.05f, 0.05f, 0f), 0.5f);
		Handheld.Vibrate();
	}

	void HandleScreenVibrate(SStoryClip clip)
	{
		iTween.ShakePosition(screenObject, new Vector3(0.05f, 0.05f, 0f), 0.5f);
		Handheld.Vibrate();
	}

	void HandleChangeBackground(SStoryClip clip)
	{
		Texture2D bg = Resources.Load("Story/BG/" + clip.bg) as Texture2D;
		if (bg != null)
		{
			background.mainTexture = bg;
		}
	}

	static Quaternion direction1 = new Quaternion(0f, 1f, 0f, 0f);
	static Quaternion direction2 = new Quaternion(0f, 0f, 0f, 1f);

	void HandleHeadInverse(SStoryClip clip)
	{
		int idx = clip.index;
		GameObject head = NPCHeads[idx - 1];

		// An explicit direct of 1 or 2 wins; otherwise the slot decides, so slots 1 and 2 keep the
		// default facing and slots 3 to 6 are mirrored, e.g. index 4 with direct 0 gets
		// direction1.
		if (clip.direct == 1)
		{
			head.transform.localRotation = direction1;
		}
		else if (clip.direct == 2)
		{
			head.transform.localRotation = direction2;
		}
		else if (idx < 3)
		{
			head.transform.localRotation = direction2;
		}
		else
		{
			head.transform.localRotation = direction1;
		}
	}
}
