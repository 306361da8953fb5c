/*
 * Uses one background image as four clickable quadrants, numbered 0 to 3 from top-left across then
 * down, as the answers. A click only records clickedAnswer; on a later pass, while buttons are
 * enabled, the answer is evaluated, the correct and wrong quadrants are stored, a custom event is
 * fired and the buttons are disabled so it runs once. Overlay textures are then drawn over the
 * stored quadrants. SetImage resets the overlays and re-enables evaluation for a new round.
 */
using UnityEngine;
using System;

[Serializable]
public class WindowQuizForgastestek : WindowQuiz
{
    //background image
    public Texture2D image;

    public Texture2D foregroundCorrent;
    public Texture2D foregroundWrong;
    /// <summary>
    /// Zero-sized until an answer is evaluated; a zero width means no overlay.
    /// </summary>
    private Rect correctRect, wrongRect;

    public WindowQuizForgastestek()
	{

    }

    public virtual void SetImage(Texture2D _image)
	{
		image = _image;

		wrongRect = new Rect(0, 0, 0, 0);
		correctRect = new Rect(0, 0, 0, 0);

		// Evaluation of a click needs buttonsEnabled, so each new image starts a new round.
		SetButtonsEnabled(true);
    }

    public override void SetCorrectAnswer(int index)
    {
        correctAnswer = index;
        clickedAnswer = -1;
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

        int posY = 0;
        int i = 0;

        // The layout width becomes the image's unscaled width; every use below multiplies it by
        // skinSize.
        if (image) rect.width = image.width;

        if (!questionUpdated)
        {
            if (isRTL)
            {
                question = kConverter.TextToRTL(rawQuestion, rect.width * kGlobals.skinSize, styleQuestionLabel);
                UpdateHeight();
                questionUpdated = true;
            }
        }

        posY += styleQuestionLabel.margin.top;


        //draw question
        int height = Mathf.FloorToInt(styleQuestionLabel.CalcHeight(new GUIContent(question), rect.width * kGlobals.skinSize));

        GUI.Label(new Rect(0, posY, rect.width * kGlobals.skinSize, height), question, styleQuestionLabel);

        posY += height + styleQuestionLabel.margin.bottom;

        if (image)
        {
            // Half the scaled image size in each axis, the size of one answer quadrant.
            Vector2 quarterSize = new Vector2(image.width * kGlobals.skinSize * 0.5f, image.height * kGlobals.skinSize * 0.5f);

            Rect imageRect = new Rect(0, posY, image.width * kGlobals.skinSize, image.height * kGlobals.skinSize);

            Rect quarter0 = new Rect(imageRect.x, imageRect.y, quarterSize.x, quarterSize.y);
            Rect quarter1 = new Rect(imageRect.x + quarterSize.x, imageRect.y, quarterSize.x, quarterSize.y);
            Rect quarter2 = new Rect(imageRect.x, imageRect.y + quarterSize.y, quarterSize.x, quarterSize.y);
            Rect quarter3 = new Rect(imageRect.x + quarterSize.x, imageRect.y + quarterSize.y, quarterSize.x, quarterSize.y);

            // The quadrant buttons stay clickable until an answer is recorded, whether or not
            // buttons are enabled.
            if (clickedAnswer < 0)
            {
                if (GUI.Button(quarter0, "", GUIStyle.none))
                {
                    clickedAnswer = 0;
                    Debug.Log(clickedAnswer);
                }

                if (GUI.Button(quarter1, "", GUIStyle.none))
                {
                    clickedAnswer = 1;
                    Debug.Log(clickedAnswer);
                }

                if (GUI.Button(quarter2, "", GUIStyle.none))
                {
                    clickedAnswer = 2;
                    Debug.Log(clickedAnswer);
                }

                if (GUI.Button(quarter3, "", GUIStyle.none))
                {
                    clickedAnswer = 3;
                    Debug.Log(clickedAnswer);
                }
            }
			else if(buttonsEnabled)
            {
                // A correctAnswer outside 0 to 3 leaves correctRect unchanged, so no correct
                // overlay is drawn.
                if (correctAnswer == 0) correctRect = quarter0;
				else if (correctAnswer == 1) correctRect = quarter1;
				else if (correctAnswer == 2) correctRect = quarter2;
				else if(correctAnswer == 3) correctRect = quarter3;

				// Both events receive a one-element array whose only element is null.
				if (clickedAnswer == correctAnswer)
					kService.events.DoCustomEvent("OnQuizCorrectAnswerClicked", new object[1]);
				else
				{
					if(clickedAnswer == 0) wrongRect = quarter0;
					else if(clickedAnswer == 1) wrongRect = quarter1;
					else if(clickedAnswer == 2) wrongRect = quarter2;
					else if(clickedAnswer == 3) wrongRect = quarter3;

					kService.events.DoCustomEvent("OnQuizWrongAnswerClicked", new object[1]);
				}

				// Disabling buttons stops this branch from firing the event again on later passes.
				SetButtonsEnabled(false);
            }

            //draw back
            GUI.DrawTexture(imageRect, image);
            
			if (correctRect.width > 0 && foregroundCorrent)
				GUI.DrawTexture(correctRect, foregroundCorrent);

			if (wrongRect.width > 0 && foregroundWrong)
				GUI.DrawTexture(wrongRect, foregroundWrong);

            // Advances past the image at its scaled height.
            posY += Mathf.FloorToInt(image.height * kGlobals.skinSize);
        }
        
        if (!heightUpdated)
        {
            // The window is sized to the scaled image width plus 4 pixels below the content.
            ResizeToContentSize(Mathf.FloorToInt(rect.width * kGlobals.skinSize), posY + 4);

            heightUpdated = true;
        }
    }
}
