/*
 * Loads a story's JSON by id from Resources and plays it in a StoryView shown inside a MessageBox.
 * LoadStory must run before StartStory. If the resource is missing, story stays null, so
 * StartStory skips the view and runs the last-frame step at once. At the last frame,
 * onLastFrameEnd, if set, receives a continuation that ends the story; otherwise the story ends
 * immediately.
 */
using System;
using UnityEngine;

public class StoryController
{
    StoryView view;

    MessageBox storyContainer;
    public delegate void OnLastFrameEnd(CallBack nextStep);
    public OnLastFrameEnd onLastFrameEnd;
    SStoryData story;
    public CallBack onFinished;
    public void LoadStory(int storyID, CallBack callback, OnLastFrameEnd onLastFrame = null)
    {
        TextAsset SKxml;
        SKxml = Resources.Load("Story/Text/" + storyID) as TextAsset;
        if (SKxml != null)
        {
            Debug.Log(SKxml.text);
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(SKxml.text);
            SStoryData _story = new SStoryData();
            _story.InitFromJson(data);
            story = _story;
        }

        onFinished = callback;
        onLastFrameEnd = onLastFrame;
    }

    public void StartStory()
    {
        if (story != null)
        {
            GameObject mainStory = UnityEngine.Object.Instantiate(Resources.Load("Story/Story")) as GameObject;
            MessageBox mainStoryBox = MessageBox.CreateMessageBox(mainStory, false);
            storyContainer = mainStoryBox;
            StoryView _view = mainStory.GetComponent(typeof(StoryView)) as StoryView;
            _view.LoadStory(story,OnLastFrame);
        }
        else
        {
            Debug.Log("木有找到剧情= =");
            OnLastFrame();
        }
    }

    void OnLastFrame()
    {
        if (onLastFrameEnd != null)
        {
            onLastFrameEnd(
                () =>
                {
                    EndStory();
                }
            );
        }
        else
            EndStory();
    }

    /// <summary>
    /// The container is finished only when a story was loaded, since storyContainer is set only in
    /// that case.
    /// </summary>
    public void EndStory()
    {
        if (story != null)
            storyContainer.Finish();

        if (onFinished != null)
            onFinished.Invoke();
    }
}
