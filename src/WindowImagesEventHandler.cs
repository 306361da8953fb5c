/*
 * Starts configured events when a WindowImages on the same object shows a new image. Each frame,
 * Update compares the window's group and image index with the pair it saw last. On a change, it
 * runs in array order the events of every entry that matches both indexes. WindowImages changes
 * imageIndex when a fade ends or through its Set methods, so events fire after the cross-fade
 * rather than on the click. The stored pair starts at (0, 0), so showing group 0 image 0 first
 * fires nothing.
 */
using UnityEngine;
using Boo.Lang;
using System;
using UnityScript.Lang;

/// <summary>
/// One group index together with the per-image event lists for that group.
/// </summary>
[System.Serializable]
public class WindowImageEventHandlerGroupStruct
{
    public int imageGroupIndex;
    public WindowImageEventHandlerEventStruct[] eventData = new WindowImageEventHandlerEventStruct[0];
    public WindowImageEventHandlerGroupStruct()
    {
    }
}
[System.Serializable]
public class WindowImageEventHandlerEventStruct
{
    public int imageIndex;
    public TemplateEvent[] events = new TemplateEvent[0];
    public WindowImageEventHandlerEventStruct()
    {
    }
}
[System.Serializable]
public class WindowImagesEventHandler : MonoBehaviour
{
    public WindowImageEventHandlerGroupStruct[] groups = new WindowImageEventHandlerGroupStruct[0];
    private WindowImages windowImages;
    /// <summary>
    /// Pair seen last; both start at 0.
    /// </summary>
    private int lastImageGroupIndex;
    private int lastImageIndex;
    public WindowImagesEventHandler()
    {
    }
    public virtual void Awake()
    {
        windowImages =(WindowImages)GetComponent(typeof(WindowImages)) as WindowImages;
    }
    public virtual void Update()
    {
        int groupIdx;
        int eventIdx;
        int actionIdx;
        // Nothing happens without a WindowImages on the same object.
        if ((bool)windowImages)
        {
            if ((lastImageGroupIndex != windowImages.imageGroupIndex) || (lastImageIndex != windowImages.imageIndex))
            {
                lastImageGroupIndex = windowImages.imageGroupIndex;
                lastImageIndex = windowImages.imageIndex;
                int groupStart = 0;
                int groupEnd = groups.Length;
                for (groupIdx = groupStart; groupIdx < groupEnd; groupIdx++)
                {
                    // Several entries may match; every one of them runs.
                    if (groups[groupIdx].imageGroupIndex == lastImageGroupIndex)
                    {
                        int eventStart = 0;
                        int eventEnd = groups[groupIdx].eventData.Length;
                        for (eventIdx = eventStart; eventIdx < eventEnd; eventIdx++)
                        {
                            if (groups[groupIdx].eventData[eventIdx].imageIndex == lastImageIndex)
                            {
                                int actionStart = 0;
                                int actionEnd = groups[groupIdx].eventData[eventIdx].events.Length;
                                for (actionIdx = actionStart; actionIdx < actionEnd; actionIdx++)
                                    groups[groupIdx].eventData[eventIdx].events[actionIdx].StartEvent();
                            }
                        }
                    }
                }
            }
        }
    }
}
