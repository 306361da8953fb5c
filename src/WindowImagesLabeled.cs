/*
 * Variant of WindowImages that replaces the step buttons with a row of labeled buttons, one per
 * image in the current group, each starting a fade to its image. AddImageGroupData adds an XML
 * label to each entry after the base class has built it. Each frame, ContentLabelButtons sizes the
 * row and places it under the image.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowImagesLabeled : WindowImages
{
    public int buttonGap = 3;
    private string ATTR_LABEL = "button";
    /// <summary>
    /// Runs after the base call so that newly appended entries can be found by path. The label goes
    /// to the first entry with that path, and an image without a label attribute gets an empty one.
    /// </summary>
    public override void AddImageGroupData(XMLNode node)
    {
        base.AddImageGroupData(node);
        int childIdx;
        int childStart = 0;
        int childEnd = node.children.Length;
        for (childIdx = childStart; childIdx < childEnd; childIdx++)
        {
            if (node.children[childIdx].HasAttribute(ATTR_FILE_PATH))
            {
                Vector2 data = GetImageIndexByFilePath(node.children[childIdx].attributes[ATTR_FILE_PATH]);
                string label = string.Empty;
                if (node.children[childIdx].HasAttribute(ATTR_LABEL) && node.children[childIdx].attributes[ATTR_LABEL] != string.Empty)
                    label = node.children[childIdx].attributes[ATTR_LABEL];
                // Right-to-left conversion happens when the buttons are drawn, once their width is known.
                if (data != new Vector2(-1, -1))
                    imageGroupData[Mathf.FloorToInt(data.x)].imageData[Mathf.FloorToInt(data.y)].SetLabel(label);
            }
        }
    }
    public override void OnLanguageChanged(object[] _params)
    {
        base.OnLanguageChanged(_params);
    }
    protected virtual void ContentLabelButtons(Rect rect, bool isRTL, Event _event)
    {
        int i;
        string label = null;
        GUIStyle activeStyle =  GUI.skin.GetStyle("Window Button Enabled");
        GUIStyle inactiveStyle = GUI.skin.GetStyle("Window Button Disabled");
        int labelCount = imageGroupData[imageGroupIndex].imageData.Length;
        // Splits the content width evenly, minus one gap per button: 400 pixels and 4 labels with
        // a gap of 3 give 97. This overwrites the skin-scaled width and height from the base class
        // every frame, and ContentImage reserves the row using the height left from the previous
        // frame.
        buttonWidth = Mathf.FloorToInt(contentRect.width * 1f / (labelCount * 1f) - buttonGap);
        buttonHeight = 0;
        i = 0;
        // Height becomes the tallest label wrapped at that width, plus vertical padding.
        for (; i < labelCount; i++)
        {
            label = GetButtonLabel(i, isRTL, inactiveStyle);
            if (!(buttonHeight >= inactiveStyle.CalcHeight(new GUIContent(label), buttonWidth) + inactiveStyle.padding.top + inactiveStyle.padding.bottom))
                buttonHeight = Mathf.FloorToInt(inactiveStyle.CalcHeight(new GUIContent(label), buttonWidth) + inactiveStyle.padding.top + inactiveStyle.padding.bottom);
        }
        Vector2 buttonSizeA = new Vector2();
        Vector2 buttonSizeB = new Vector2();
        GUIStyle tempStyle = null;
        if (isRTL)
        {
            // In right-to-left order index 0 sits on the right: with 4 buttons of 97 and a gap of
            // 3 it starts at 4 × 3 + 3 × 97 = 303, while the other branch puts it at 3.
            i = 0;
            for (; i < labelCount; i++)
            {
                label = GetButtonLabel(i, isRTL, inactiveStyle);
                // The button of the target image uses the enabled style.
                tempStyle = (i != desiredImageIndex) ? inactiveStyle : activeStyle;
                buttonSizeA = tempStyle.CalcSize(new GUIContent(label));
                buttonSizeA.x += tempStyle.padding.left;
                buttonSizeA.x += tempStyle.padding.right;
                buttonSizeA.y += tempStyle.padding.top;
                buttonSizeA.y += tempStyle.padding.bottom;
                if (GUI.Button(new Rect(((labelCount - i) * buttonGap + (labelCount - (i + 1)) * buttonWidth), imageRect.y + imageRect.height + imageBorder, buttonWidth, buttonHeight), label, tempStyle))
                {
                    if (GUI.color.a > 0.75f) // don't call while font color fading animation
                    {
                        imageFadingState = WindowImagesFadingState.Fading;
                        desiredImageIndex = i;
                        lastImageIndex = imageIndex;
                    }
                }
            }
        }
        else
        {
            i = imageGroupData[imageGroupIndex].imageData.Length-1;
            for (; i >= 0; i--)
            {
                label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
                tempStyle = i != desiredImageIndex ? inactiveStyle : activeStyle;
                buttonSizeB = tempStyle.CalcSize(new GUIContent(label));
                buttonSizeB.x += tempStyle.padding.left;
                buttonSizeB.x += tempStyle.padding.right;
                buttonSizeB.y += tempStyle.padding.top;
                buttonSizeB.y += tempStyle.padding.bottom;

                if (GUI.Button(new Rect(((i + 1) * buttonGap + i * buttonWidth), imageRect.y + imageRect.height + imageBorder, buttonWidth, buttonHeight), label, tempStyle))
                {
                    if (GUI.color.a > 0.75f) // don't call while font color fading animation
                    {
                        imageFadingState = WindowImagesFadingState.Fading;
                        desiredImageIndex = i;
                        lastImageIndex = imageIndex;
                    }
                }
            }
        }
        // Keeps the content at least twice the size of the last button measured, which is index
        // labelCount − 1 in the right-to-left loop and index 0 in the other.
        contentSizeWidth = Mathf.Max(contentSizeWidth, Mathf.Max(buttonSizeA.x, buttonSizeB.x) * 2);
    }
    private string GetButtonLabel(int i, bool isRTL, GUIStyle style)
    {
        string label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
        // Right-to-left labels are converted with the disabled-button style at the current button width.
        return isRTL ? kConverter.TextToRTL(label, buttonWidth, style) : label;
    }
    /// <summary>
    /// The image goes first because the button row is placed from the imageRect it sets.
    /// </summary>
    public override void Content(Rect rect, bool isRTL, Event _event)
    {
        ContentImage(rect, isRTL, _event);
        ContentLabelButtons(rect, isRTL, _event);
        ResizeToContentSize(Mathf.FloorToInt(contentSizeWidth), Mathf.FloorToInt(contentSizeHeight));
    }
    public override void Main()
    {
    }
}
