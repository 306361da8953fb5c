/*
 * Lays out a quiz window as a vertical stack: the question, then each label with either its own
 * image above it or, when only one shared image is set, that image drawn once above the first
 * label and a per-label vertical offset in its place. ContentQuiz recomputes the layout on every
 * GUI pass by accumulating posY from the top, so the order of drawing is the order on screen. The
 * first pass after heightUpdated is cleared resizes the window to the final posY. Call SetImages
 * or SetImage before drawing to choose between the two image modes.
 */
using UnityEngine;
using System;

[Serializable]
public class WindowQuizAlakzatokKirakasa : WindowQuiz
{
    /// <summary>
    /// Unscaled spacing in pixels, multiplied by kGlobals.skinSize wherever it is used.
    /// </summary>
    public int gap;
    public string[] labels;
    public Texture2D[] images;
    public Texture2D image;
    /// <summary>
    /// Used only in shared-image mode, where it must hold an entry for every label index that has
    /// no own image, or indexing it fails.
    /// </summary>
    public int[] imageHeightOffsets;
    
    public WindowQuizAlakzatokKirakasa()
    {
        gap = 10;
        labels = new string[0];
        images = new Texture2D[0];
        imageHeightOffsets = new int[0];
    }

    /// <summary>
    /// Resetting clickedAnswer to -1 makes the new question start unanswered.
    /// </summary>
    public override void SetCorrectAnswer(int index)
    {
        correctAnswer = index;
        clickedAnswer = -1;
    }

    public virtual void SetImages(Texture2D[] _images)
    {
        images = _images;
    }

    /// <summary>
    /// Emptying images forces every label into the shared-image branch of ContentQuiz.
    /// </summary>
    public virtual void SetImage(Texture2D _image)
    {
        images = new Texture2D[0];
        image = _image;
    }

    /// <summary>
    /// The caller's array becomes the labels array, so the RTL conversion below rewrites the
    /// caller's strings too.
    /// </summary>
    public virtual void SetLabels(string[] _labels)
    {
        labels = _labels;

        for(int i = 0; i < labels.Length; i++)
            if(kService.data.IsRightToLeft())
                labels[i] = kConverter.TextToRTL(labels[i], contentRect.width, kService.skinManager.GetCurrentGUISkin().label);
    }

    protected override void ContentQuiz(Rect rect, bool isRTL, Event e)
    {
        if (!textsUpdated)
        {
            GetWindowTitle();
            textsUpdated = true;
        }

        bool isLatin = kService.data.IsLatin();

        GUIStyle styleButton = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle styleLetter = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle styleQuestionLabel = GUI.skin.GetStyle("Quiz Game Question Label");
        GUIStyle styleAnswerLabel = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle styleSeparator = GUI.skin.GetStyle("Quiz Game Button Separator");

        int posX = 0;
        int posY = 0;
        int i = 0;

        // The RTL question is built once from rawQuestion and cached until questionUpdated is
        // cleared.
        if (!questionUpdated)
        {
            if (isRTL)
            {
                question = kConverter.TextToRTL(rawQuestion, rect.width, styleQuestionLabel);
                UpdateHeight();
                questionUpdated = true;
            }
        }

        posY += styleQuestionLabel.margin.top;

        int height = Mathf.FloorToInt(styleQuestionLabel.CalcHeight(new GUIContent(question), rect.width));

        GUI.Label(new Rect(0, posY, rect.width, height), question, styleQuestionLabel);

        posY += height + styleQuestionLabel.margin.bottom;

        // With gap 10 and skinSize 1.5 this adds 15 pixels between the question and the first
        // entry.
        posY += Mathf.FloorToInt(gap * kGlobals.skinSize);

        for (i = 0; i < labels.Length; i++)
        {
            float imageWidth;
            float imageHeight;
            Rect imageRect;

            if (i < images.Length && images[i])
            {
                imageWidth = images[i].width * kGlobals.skinSize;
                imageHeight = images[i].height * kGlobals.skinSize;

                // Centers the image horizontally: a 400-wide rect and a 200-wide scaled image give
                // posX 100.
                posX = Mathf.FloorToInt(((rect.width - imageWidth) * .5f));
                imageRect = new Rect(posX, posY, imageWidth, imageHeight);

                GUI.DrawTexture(imageRect, images[i]);

                posY += Mathf.FloorToInt(imageHeight);
            }
            else if (image)
            {
                imageWidth = image.width * kGlobals.skinSize;
                imageHeight = image.height * kGlobals.skinSize;


                // The shared image is drawn only once, before the first label; later labels only
                // move down by their offset.
                if (i == 0)
                {
                    posX = Mathf.FloorToInt(((rect.width - imageWidth) * .5f));
                    imageRect = new Rect(posX, posY, imageWidth, imageHeight);

                    GUI.DrawTexture(imageRect, image);
                }

                // The offset is scaled like the image, so an offset of 50 at skinSize 1.5 advances
                // 75 pixels.
                posY += Mathf.FloorToInt(imageHeightOffsets[i] * kGlobals.skinSize);
            }

            // Labels are measured and drawn with the question style, not an answer style.
            height = Mathf.FloorToInt(styleQuestionLabel.CalcHeight(new GUIContent(labels[i]), rect.width));
            var rectLabel = new Rect(0, posY, rect.width, height);
            
            GUI.Label(rectLabel, labels[i], styleQuestionLabel);

            posY += height;

            posY += Mathf.FloorToInt(gap * kGlobals.skinSize);
        }

        if (!heightUpdated)
        {
            // The 4 extra pixels are added below the last entry's gap.
            ResizeToContentSize(Mathf.FloorToInt(rect.width), posY + 4);
            heightUpdated = true;
        }
    }
}
