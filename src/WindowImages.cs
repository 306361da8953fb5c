/*
 * Shows one image at a time from groups of images listed in the language XML, cross-fades between
 * images and resizes the window to fit. GetXMLData and AddImageGroupData build imageGroupData from
 * the XML. On each Update, UpdateImages asks the ImageLoader for every entry whose loading state
 * is None. Content draws the image through ContentImage, then the step buttons, then resizes the
 * window. A change of image goes through desiredImageIndex and lastImageIndex: a button starts a
 * fade, and ContentImage sets imageIndex when the fade ends. Language changes reread the XML and
 * reload the multi-language images, and skin changes rescale the borders and buttons.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using System.Collections;
using System;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowImages : kWindow
{
    /// <summary>
    /// Built-in textures; an entry whose internalImageIndex is 0 or more is drawn from this array
    /// instead of from its loaded image.
    /// </summary>
    public Texture[] internalImages = new Texture[0];
    /// <summary>
    /// Multiplier on texture size. With skin-based scale it multiplies directly; otherwise a value
    /// of 0 or less is treated as 1.
    /// </summary>
    public float imageScale;
    public int xmlChildIndex;
    public int imageGroupIndex;
    /// <summary>
    /// Image shown in the current group; during a fade it stays on the old image until ContentImage
    /// sets it to desiredImageIndex.
    /// </summary>
    public int imageIndex;
    /// <summary>
    /// Share of Screen.height; the non-skin-based sizing path recomputes it on every draw, so this
    /// start value is overwritten there.
    /// </summary>
    protected float imageHeightPercent = 0.8f;
    protected WindowImageGroupStruct[] imageGroupData = new WindowImageGroupStruct[0];
    protected int imageBorder = 5;
    protected int buttonWidth = 80;
    protected int buttonHeight = 25;
    /// <summary>
    /// Unscaled sizes kept so OnSkinChanged can rescale from them instead of compounding the
    /// previous scale.
    /// </summary>
    protected int origImageBorder;
    protected int origButtonWidth;
    protected int origButtonHeight;
    protected WindowImagesFadingState imageFadingState = WindowImagesFadingState.None;
    /// <summary>
    /// Target image of a fade, and the one drawn when no fade runs.
    /// </summary>
    protected int desiredImageIndex;
    /// <summary>
    /// Source image of a fade, drawn fading out while desiredImageIndex fades in.
    /// </summary>
    protected int lastImageIndex;
    protected int lastImageGroupIndex;
    protected Rect desiredImageRect;
    protected Rect imageRect;
    protected ImageLoader imageLoader;
    protected string ATTR_FILE_PATH = "nolang_file";
    protected string ATTR_TITLE = "cim";
    protected string ATTR_MULTILANG = "nolang_multilang";
    /// <summary>
    /// Fade progress per second: alpha drops below 0.01 once fadePosition passes 0.99, about 1.4
    /// seconds at 0.7.
    /// </summary>
    protected float fadeSpeed = 0.7f;
    protected float fadePosition = 0;
    /// <summary>
    /// Opacity of the outgoing image; the incoming one is drawn at 1 minus this.
    /// </summary>
    protected float alpha = 1;
    /// <summary>
    /// Set in ContentImage when the current group has more than one image; ContentStepButtons draws
    /// nothing while it is false.
    /// </summary>
    protected bool imageStepButton;
    protected float contentSizeHeight;
    protected float contentSizeWidth;
    protected bool skinBasedScale = false;
    /// <summary>
    /// Gate for CheckIfForceHidden; UpdateImages sets it and ReloadImages clears it.
    /// </summary>
    protected bool imageUpdateFinished;
    [System.NonSerialized]
    public static string version = "1.0.5";
    public override void Awake()
    {
        base.Awake();
        origImageBorder = imageBorder;
        origButtonWidth = buttonWidth;
        origButtonHeight = buttonHeight;
        // Floored, so at a skin size of 1.5 the 5 pixel border becomes 7 and the 25 pixel button
        // height becomes 37.
        imageBorder = Mathf.FloorToInt(imageBorder * kGlobals.skinSize);
        buttonWidth = Mathf.FloorToInt(buttonWidth * kGlobals.skinSize);
        buttonHeight = Mathf.FloorToInt(buttonHeight * kGlobals.skinSize);
        imageLoader = (ImageLoader)base.GetComponent(typeof(ImageLoader));
        if ((bool)imageLoader)
            imageLoader.SetSkinSizeBasedRenderTextures(false);
    }
    /// <summary>
    /// Builds the image list first so the first UpdateImages call has entries to request.
    /// </summary>
    public virtual void OnReady()
    {
        GetXMLData();
        UpdateImages();
    }
    protected override bool IsForceHidden()
    {
        // The window is visible only when the current entry resolves to a texture: either a valid
        // internal index pointing at a non-null texture, or a negative internal index with a
        // loaded image. An index past the end hides it, and VR hides it in every case.
        bool b = imageGroupData.Length > imageGroupIndex;
        if (b)
            b = imageGroupData[imageGroupIndex].imageData.Length > imageIndex;
        if (b)
        {
            b = imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex > -1;
            if (b)
                b = imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex < internalImages.Length;
            if (b)
                b = internalImages[imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex] != null;
            if (!b)
            {
                b = imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex < 0;
                if (b)
                    b = imageGroupData[imageGroupIndex].imageData[imageIndex].image != null;
            }
        }
        bool hidden = !b;
        if (!hidden)
            hidden = kGlobals.vr;
        return hidden;
    }
    public override void Update()
    {
        base.Update();
        // Runs every frame, so entries still in the None state are requested again and
        // imageUpdateFinished is re-evaluated.
        UpdateImages();
    }
    public virtual string GetLanguagePath()
    {
        return RuntimeServices.op_Addition(RuntimeServices.op_Addition("languages/", kGlobals.languageId), "/");
    }
    /// <summary>
    /// Searches the groups in order and returns the first match as (group, image), or (-1, -1). A
    /// stored path matches either as given or with the language path in front, so with language id
    /// en a stored img/a.png matches both img/a.png and languages/en/img/a.png. Callers floor the
    /// float components back to indexes.
    /// </summary>
    public virtual Vector2 GetImageIndexByFilePath(string _filePath)
    {
        Vector2 invalid = new Vector2(-1, -1);
        int groupIdx;
        int imageIdx;
        int groupStart = 0;
        int groupEnd = imageGroupData.Length;
        for (groupIdx = groupStart; groupIdx < groupEnd; groupIdx++)
        {
            int imageStart = 0;
            int imageEnd = imageGroupData[groupIdx].imageData.Length;
            for (imageIdx = imageStart; imageIdx < imageEnd; imageIdx++)
            {
                if (imageGroupData[groupIdx].imageData[imageIdx].filePath == _filePath || RuntimeServices.op_Addition(GetLanguagePath(), imageGroupData[groupIdx].imageData[imageIdx].filePath) == _filePath)
                {
                    Vector2 foundIndexes = new Vector2(groupIdx, imageIdx);
                    return foundIndexes;
                }
            }
        }
        return invalid;
    }
    /// <summary>
    /// Linear search by texture name; returns the first match or -1.
    /// </summary>
    public virtual int FindInternalImageIndex(string name)
    {
        int start = 0;
        int end = internalImages.Length;
        for (int i = start; i < end; i++)
        {
            if (internalImages[i].name == name)
                return i;
        }
        return -1;
    }
    /// <summary>
    /// Only multi-language entries go back to the None state, so the next UpdateImages requests
    /// them again for the new language; single-language entries keep their textures.
    /// </summary>
    public virtual void ReloadImages()
    {
        imageUpdateFinished = false;
        int groupStart = 0;
        int groupEnd = imageGroupData.Length;
        for (int groupIdx = groupStart; groupIdx < groupEnd; groupIdx++)
        {
            int imageStart = 0;
            int imageEnd = imageGroupData[groupIdx].imageData.Length;
            for (int i = imageStart; i < imageEnd; i++)
            {
                if (imageGroupData[groupIdx].imageData[i].multiLanguage)
                    imageGroupData[groupIdx].imageData[i].loadingState = WindowImageLoadingState.None;
            }
        }
    }
    public virtual void UpdateImages()
    {
        int groupIdx;
        int i;
        bool imagesError = false;
        bool everyImageNull = true;
        int groupStart = 0;
        int groupEnd = imageGroupData.Length;
        for (groupIdx = groupStart; groupIdx < groupEnd; groupIdx++)
        {
            int imageStart = 0;
            int imageEnd = imageGroupData[groupIdx].imageData.Length;
            for (i = imageStart; i < imageEnd; i++)
            {
                // Entries in any state other than None are not requested again here.
                if ((imageGroupData[groupIdx].imageData[i].loadingState == WindowImageLoadingState.None) && (imageLoader != null))
                    imageGroupData[groupIdx].imageData[i].image = imageLoader.GetImage(imageGroupData[groupIdx].imageData[i].filePath, imageGroupData[groupIdx].imageData[i].multiLanguage);
                // A missing image counts as an error only in the Error, Done or None state; any
                // other state does not count.
                if (imageGroupData[groupIdx].imageData[i].image == null)
                {
                    if (imageGroupData[groupIdx].imageData[i].loadingState == WindowImageLoadingState.Error || imageGroupData[groupIdx].imageData[i].loadingState == WindowImageLoadingState.Done || imageGroupData[groupIdx].imageData[i].loadingState == WindowImageLoadingState.None)
                        imagesError = true;
                }
                if (imageGroupData[groupIdx].imageData[i].image != null)
                    everyImageNull = false;
            }
        }
        // Reduces to: no errors, or no image loaded at all. Example: one image loaded and another
        // null in the Error state leaves it false, while with every image null it becomes true
        // although nothing loaded.
        if ((!imagesError && !everyImageNull) || everyImageNull)
            imageUpdateFinished = true;
    }
    public virtual void GetXMLData()
    {
        int i;
        // The node's layout decides the grouping: if its first child has children, each child is a
        // group; otherwise the node itself is a single group.
        if (kData.language.dataXML.children.Length > xmlChildIndex)
        {
            XMLNode node = kData.language.dataXML.children[xmlChildIndex];
            if (node != null && (node.children.Length > 0))
            {
				if (node.children[0].children.Length > 0)
				{
                    int start = 0;
                    int end = node.children.Length;
                    for (i = start; i < end; i++)
						AddImageGroupData(node.children[i]);
				}
				else
				{
					AddImageGroupData(node);
				}
            }
        }
        else
        {
            Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(GetType().Name, " - "), "k.data.language.dataXML.children.Length <= xmlChildIndex"));
        }
    }
    /// <summary>
    /// Reads each child that has a file attribute. An entry whose path already exists in any group
    /// gets its title and flags updated in place, as happens when GetXMLData runs again after a
    /// language change. New paths are collected into one new group, which is appended only if it
    /// holds at least one image.
    /// </summary>
    public virtual void AddImageGroupData(XMLNode node)
    {
        int childIdx;
        WindowImageGroupStruct imageGroup = new WindowImageGroupStruct();
        int start = 0;
        int end = node.children.Length;
        for (childIdx = start; childIdx < end; childIdx++)
        {
            if (node.children[childIdx].HasAttribute(ATTR_FILE_PATH))
            {
                Vector2 data = GetImageIndexByFilePath(node.children[childIdx].attributes[ATTR_FILE_PATH]);
                string filePath = node.children[childIdx].attributes[ATTR_FILE_PATH];
                string title = string.Empty;
                bool multiLanguage = false;
                // Only the value "1" marks an image as multi-language.
                if (node.children[childIdx].HasAttribute(ATTR_MULTILANG) && node.children[childIdx].attributes[ATTR_MULTILANG] == "1")
                    multiLanguage = true;
                // A non-empty title on the image wins over the node's title. rawTitle is the
                // inherited window field, so when neither exists, the value it already held is
                // what gets stored.
                if (node.children[childIdx].HasAttribute(ATTR_TITLE) && node.children[childIdx].attributes[ATTR_TITLE] != string.Empty)
                {
                    title = node.children[childIdx].attributes[ATTR_TITLE];
                    rawTitle = title;
                }
                else if (node.HasAttribute(ATTR_TITLE))
                {
                    title = node.attributes[ATTR_TITLE];
                    rawTitle = title;
                }
                // rawTitle keeps the text from before the right-to-left conversion.
                if (k.data.IsRightToLeft())
                    title = kConverter.TextToRTL(title);
                if (data != new Vector2(-1, -1))
                {
                    imageGroupData[Mathf.FloorToInt(data.x)].imageData[Mathf.FloorToInt(data.y)].title = title;
                    imageGroupData[Mathf.FloorToInt(data.x)].imageData[Mathf.FloorToInt(data.y)].rawTitle = rawTitle;
                    imageGroupData[Mathf.FloorToInt(data.x)].imageData[Mathf.FloorToInt(data.y)].multiLanguage = multiLanguage;
                }
                else
                {
                    WindowImageStruct imageData = new WindowImageStruct(title, rawTitle, filePath);
                    imageData.multiLanguage = multiLanguage;
                    imageGroup.AddImage(imageData);
                }
            }
        }
        if (imageGroup.imageData.Length > 0)
            imageGroupData = ((WindowImageGroupStruct[])(RuntimeServices.AddArrays(typeof(WindowImageGroupStruct), imageGroupData, new WindowImageGroupStruct[] { imageGroup })));
    }
    /// <summary>
    /// Jumps to the first image of a group without a fade, because the source and target indexes
    /// are set to the same values.
    /// </summary>
    public virtual void SetImageGroupIndex(object[] _params)
    {
        if (_params.Length > 0)
        {
            imageGroupIndex = Convert.ToInt32(_params[0]);
            lastImageGroupIndex = Convert.ToInt32(_params[0]);
            desiredImageIndex = 0;
            imageIndex = 0;
            lastImageIndex = 0;
        }
    }
    public virtual void SetImageIndex(object[] _params)
    {
        if (_params.Length > 0)
        {
            // Jumps straight to an image with no fade; the index is not checked against the group
            // size here.
            int desired = Convert.ToInt32(_params[0]);
            desiredImageIndex = desired;
            imageIndex = desired;
            lastImageIndex = desired;
        }
    }
    public virtual void SetIndex(object[] _params)
    {
        if (_params.Length > 0)
        {
            // Reads two elements, group then image, once the array is non-empty.
            int _imageGroupIndex = Convert.ToInt32(_params[0]);
            int _imageIndex = Convert.ToInt32(_params[1]);
            imageGroupIndex = _imageGroupIndex;
            lastImageGroupIndex = _imageGroupIndex;
            desiredImageIndex = _imageIndex;
            imageIndex = _imageIndex;
            lastImageIndex = _imageIndex;
        }
    }
    public virtual void SetSkinBasedScale(bool _state)
    {
        skinBasedScale = _state;
    }
    /// <summary>
    /// Draws the advance and back buttons below the taller of the current and target image
    /// rectangles.
    /// </summary>
    protected virtual void ContentStepButtons(Rect rect, bool isRTL, Event _event)
    {
        if (imageStepButton)
        {
            string previousString = "«";
            string nextString = "»";
            Rect prevButton;
            Rect nextButton;
            string prevButtonString = string.Empty;
            string nextButtonString = string.Empty;
            // The button stored in prevButton always advances. With right-to-left text it sits on
            // the left showing the left-pointing mark; otherwise it sits on the right showing the
            // right-pointing mark, and the back button takes the other side.
            if (k.data.IsRightToLeft())
            {
                prevButton = new Rect(imageBorder, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
                nextButton = new Rect(contentRect.width - imageBorder - buttonWidth, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
                prevButtonString = previousString;
                nextButtonString = nextString;
            }
            else
            {
                nextButton = new Rect(imageBorder, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
                prevButton = new Rect(contentRect.width - imageBorder - buttonWidth, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
                prevButtonString = nextString;
                nextButtonString = previousString;
            }
            int imageIndex_step = 0;
            // The advance button appears only before the last image; while a fade already heads to
            // the last image, it fades out along with the old image.
            if (imageIndex < (imageGroupData[imageGroupIndex].imageData.Length - 1))
            {
                if (desiredImageIndex < imageGroupData[imageGroupIndex].imageData.Length - 1)
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha * 1);
                else
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha * alpha);
                if (GUI.Button(prevButton, prevButtonString))
                {
                    if (GUI.color.a > 0.75f) // don't call while font color fading animation
                        imageIndex_step++;
                }
            }
            if (imageIndex > 0)
            {
                if (desiredImageIndex > 0)
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha * 1);
                else
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha * alpha);
                if (GUI.Button(nextButton, nextButtonString))
                {
                    if (GUI.color.a > 0.75f) // don't call while font color fading animation
                        imageIndex_step--;
                }
            }
            // Clicking both buttons in one frame cancels out; otherwise a fade starts from the
            // shown image to its neighbour.
            if (imageIndex_step != 0)
            {
                imageFadingState = WindowImagesFadingState.Fading;
                desiredImageIndex = imageIndex + imageIndex_step;
                lastImageIndex = imageIndex;
            }
            // Keeps room for both buttons and three borders: 2 × 80 + 3 × 5 = 175 at skin size 1.
            if (!(contentSizeWidth >= (2 * buttonWidth + 3 * imageBorder)))
                contentSizeWidth = 2 * buttonWidth + 3 * imageBorder;
        }
    }
    public virtual Vector2 GetTitleSize()
    {
        return new Vector2(minimumHeaderWidth, 0);
    }
    /// <summary>
    /// Advances any running fade, then sizes and draws the image. It also sets the window title,
    /// the step-button flag and the content size that Content later resizes to.
    /// </summary>
    protected virtual void ContentImage(Rect rect, bool isRTL, Event _event)
    {
        if (imageFadingState == WindowImagesFadingState.Fading)
        {
            // alpha uses the position from before this frame's step, so the first frame of a fade
            // is still fully opaque.
            alpha = Mathf.Lerp(1, 0, fadePosition);
            fadePosition += Time.deltaTime * fadeSpeed;
        }
        // Once alpha falls below 0.01 the fade ends: the target becomes the shown image and the
        // fade state resets.
        if (!(alpha >= 0.01f) && imageFadingState == WindowImagesFadingState.Fading)
        {
            imageIndex = desiredImageIndex;
            lastImageGroupIndex = imageGroupIndex;
            alpha = 1;
            fadePosition = 0;
            imageFadingState = WindowImagesFadingState.None;
        }
        if (imageGroupIndex >= 0 && imageGroupIndex < imageGroupData.Length && imageIndex >= 0 && imageIndex < imageGroupData[imageGroupIndex].imageData.Length)
        {
            Texture currentTexture = null;
            // A non-negative internal index selects a built-in texture over the loaded one.
            if (imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex > -1)
                currentTexture = internalImages[imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex];
            else
                currentTexture = imageGroupData[imageGroupIndex].imageData[imageIndex].image;
            if (currentTexture)
            {
                title = imageGroupData[imageGroupIndex].imageData[imageIndex].title;
                rawTitle = imageGroupData[imageGroupIndex].imageData[imageIndex].rawTitle;
                imageStepButton = imageGroupData[imageGroupIndex].imageData.Length > 1 ? true : false;
                // Vertical room reserved for the button row when the group has more than one
                // image.
                int buttonSpacing = imageStepButton ? (imageBorder + buttonHeight) : 0;
                int imageWidth = 0;
                int imageHeight = 0;
                float tempContentSizeWidth = 0;
                float lastImageToDesiredImageWidth = 0;
                if (skinBasedScale)
                {
                    imageWidth = Mathf.FloorToInt(currentTexture.width * imageScale);
                    imageHeight = Mathf.FloorToInt(currentTexture.height * imageScale);
                }
                else
                {
                    // The screen-height share is the scaled texture height over the default window
                    // height, clamped to 0.03..0.97; imageHeight is at least the texture height
                    // times imageScale.
                    imageHeightPercent = Mathf.Clamp(((currentTexture.height * ((imageScale <= 0) ? 1 : imageScale)) / kConstants.DEFAULT_WINDOW_HEIGHT), 0.03f, 0.97f);
                    imageHeight = Mathf.FloorToInt(Mathf.Clamp(Mathf.Round(Screen.height * imageHeightPercent), (imageScale <= 0) ? currentTexture.height : (currentTexture.height * imageScale), float.PositiveInfinity));
                    if (!((kScreen.rect.height - (buttonSpacing + imageBorder * 2 + headerRect.height)) >= imageHeight))
                        imageHeight = (int)Mathf.Clamp(imageHeight, 0, (kScreen.rect.bottom - kScreen.rect.top) - (buttonSpacing + imageBorder * 2 + headerRect.height));
                    // Width follows the texture's aspect ratio with integer division: a 400 × 300
                    // texture at height 301 gives 120400 / 300 = 401.
                    imageWidth = imageHeight * currentTexture.width / currentTexture.height;
                    // If the image would not fit the screen width, it is narrowed to the screen
                    // edge minus borders and padding, but not below the header width minus
                    // borders. The height then follows the aspect ratio again.
                    if ((imageWidth + (imageBorder * 2) + GetCurrentContentStyle().padding.horizontal) > kScreen.rect.width)
                    {
                        imageWidth = (int)Mathf.Max(kScreen.rect.right - imageBorder * 2 - GetCurrentContentStyle().padding.horizontal, (minimumHeaderWidth - imageBorder * 2));
                        imageHeight = imageWidth * currentTexture.height / currentTexture.width;
                    }
                }
                // Layout updates only when the target entry has a loaded image; for built-in
                // textures the rectangles from an earlier frame are reused.
                if (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
                {
                    // Offsets center each image in the previous frame's content width. Example:
                    // width 410, border 5 and a target 300 wide give (410 − 10 − 300) / 2 = 50, so
                    // the image starts at x 55.
                    lastImageToDesiredImageWidth = (contentSizeWidth - imageBorder * 2 - Mathf.Round(imageHeight * (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1f) / (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1f))) * 0.5f;
                    // Falls back to the current texture when the source entry has no loaded image.
                    Texture lastTexture = imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image != null ? imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image : currentTexture;
                    tempContentSizeWidth = (contentSizeWidth - imageBorder * 2 - Mathf.Round(imageHeight * (lastTexture.width * 1f) / (lastTexture.height * 1f))) * 0.5f;
                    // The new content width is the widest of the header, this image and the target
                    // image at this height, with borders added to the images.
                    contentSizeWidth = Mathf.Max(minimumHeaderWidth, imageWidth + (imageBorder * 2), Mathf.Round(imageHeight * (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1f) / (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1f)) + (2 * imageBorder));
                    contentSizeHeight = imageHeight + imageBorder * 2 + buttonSpacing;
                    // During a fade each image keeps its own aspect ratio at the shared height;
                    // otherwise both rectangles take the computed size.
                    if (imageFadingState == WindowImagesFadingState.Fading)
                    {
                        imageRect = new Rect(imageBorder + tempContentSizeWidth, imageBorder, Mathf.Round(imageHeight * (lastTexture.width * 1f) / (lastTexture.height * 1f)), imageHeight);
                        desiredImageRect = new Rect(imageBorder + lastImageToDesiredImageWidth, imageBorder, Mathf.Round(imageHeight * (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1f) / (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1f)), imageHeight);
                    }
                    else
                    {
                        imageRect = new Rect(imageBorder + tempContentSizeWidth, imageBorder, imageWidth, imageHeight);
                        desiredImageRect = new Rect(imageBorder + lastImageToDesiredImageWidth, imageBorder, imageWidth, imageHeight);
                    }
                }
                // The outgoing image fades out with alpha while the incoming one fades in with 1
                // minus alpha, both scaled by the window's currentAlpha.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha * alpha);
                if (imageFadingState == WindowImagesFadingState.Fading)
                {
                    // Entries without a loaded image draw their built-in texture instead.
                    if (imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image)
                        GUI.DrawTexture(imageRect, imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image);
                    else
                        GUI.DrawTexture(imageRect, internalImages[imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].internalImageIndex]);
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha * (1 - alpha));
                    if (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
                        GUI.DrawTexture(desiredImageRect, imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image);
                    else
                        GUI.DrawTexture(desiredImageRect, internalImages[imageGroupData[imageGroupIndex].imageData[desiredImageIndex].internalImageIndex]);
                }
                else
                {
                    if (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
                        GUI.DrawTexture(desiredImageRect, imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image);
                    else
                        GUI.DrawTexture(desiredImageRect, internalImages[imageGroupData[imageGroupIndex].imageData[desiredImageIndex].internalImageIndex]);
                }
            }
        }
    }
    /// <summary>
    /// The image goes first because it sets imageRect and the content size the buttons use; the
    /// buttons may widen the content before the window is resized.
    /// </summary>
    public override void Content(Rect rect, bool isRTL, Event _event)
    {
        ContentImage(rect, isRTL, _event);
        ContentStepButtons(rect, isRTL, _event);
        ResizeToContentSize(Mathf.FloorToInt(contentSizeWidth), Mathf.FloorToInt(contentSizeHeight));
    }
    /// <summary>
    /// Waits until UpdateImages has finished, then fully shows or fully hides the window according
    /// to IsForceHidden.
    /// </summary>
    public override IEnumerator CheckIfForceHidden()
    {
        while (!imageUpdateFinished)
            yield return null;
        if (!IsForceHidden())
            currentAlpha = 1;
        else
            currentAlpha = 0;
    }
    /// <summary>
    /// Ends any fade at full opacity, so the window does not reopen in a half-faded state.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        alpha = 1;
        imageFadingState = WindowImagesFadingState.None;
    }
    public virtual void OnEnable()
    {
        // Aligns the fade source group with the current group, so the next fade starts from an
        // image in that group.
        lastImageGroupIndex = imageGroupIndex;
    }
    /// <summary>
    /// Rereads the XML first so titles update in place, then marks multi-language images for
    /// reloading.
    /// </summary>
    public override void OnLanguageChanged(object[] _params)
    {
        GetXMLData();
        ReloadImages();
        base.OnLanguageChanged(_params);
    }
    /// <summary>
    /// Rescales from the unscaled sizes stored in Awake.
    /// </summary>
    public virtual void OnSkinChanged(object[] _params)
    {
        imageBorder = Mathf.FloorToInt(origImageBorder * kGlobals.skinSize);
        buttonWidth = Mathf.FloorToInt(origButtonWidth * kGlobals.skinSize);
        buttonHeight = Mathf.FloorToInt(origButtonHeight * kGlobals.skinSize);
    }
    public override void Main()
    {
    }
}
