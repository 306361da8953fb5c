/*
 * Draws a multiple-choice quiz whose question is followed by one or more pictures and a list of
 * clickable answers, each with a letter or number badge. Each GUI pass computes a shared answer
 * column width from the widest answer, builds the RTL answer strings once, then lays out rows top
 * to bottom with separators between them. A row is an invisible full-width button that calls
 * DoAnswerClick until an answer is clicked. Once both clickedAnswer and correctAnswer are set,
 * rows are restyled as correct, wrong or normal. On the first pass after heightUpdated is cleared,
 * the window height is set from the finished layout.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class WindowQuizClickImage : WindowQuiz
{
    /// <summary>
    /// Grows through SetImage and is not cleared by it, so repeated calls accumulate textures.
    /// </summary>
    protected Texture2D[] questionTexture;

    public WindowQuizClickImage()
    {
        questionTexture = new Texture2D[0];
    }

    /// <summary>
    /// Each texture is appended by building a new array, so the existing textures keep their order
    /// ahead of the new ones.
    /// </summary>
    public virtual void SetImage(Texture2D[] tex)
    {
        for (int i = 0; i < tex.Length; i++)
            questionTexture = questionTexture.Concat(new Texture2D[] { tex[i] }).ToArray();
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

        float height2 = 0;

        if (questionTexture.Length > 0)
        {
            for (i = 0; i < questionTexture.Length; i++)
            {
                // Height scaled so the texture fills the full width: a 200x100 texture in a
                // 400-wide rect gets height 200.
                float ratio = questionTexture[i].height * (rect.width / (questionTexture[i].width * (1.0f)));

                if (ratio > height2)
                    height2 = ratio;

                // Every texture is drawn at the same posY, so they overlay each other; only the
                // tallest one decides how far posY moves on.
                GUI.Label(new Rect(0, posY, rect.width, ratio), questionTexture[i]);
            }
        }

        posY += Mathf.FloorToInt(height2 + styleQuestionLabel.margin.bottom);

        int maxQuestionWidth = 0;
        int letterOffset = Mathf.FloorToInt(styleLetter.fixedWidth + styleLetter.margin.left + styleLetter.margin.right);

        // Measured from rawAnswers on every pass; the result is the width of the widest answer,
        // capped at the space left beside the badge.
        for (i = 0; i < rawAnswers.Length; i++)
        {
            float answerWidth = rect.width - letterOffset;

            string answer = (!isRTL) ? rawAnswers[i] : kConverter.TextToRTL(rawAnswers[i]);

            Vector2 RTLAnswerSize = styleAnswerLabel.CalcSize(new GUIContent(answer));

            // A short answer keeps its own width, a long one is limited to the available width and
            // will wrap.
            if (RTLAnswerSize.x <= answerWidth)

                answerWidth = RTLAnswerSize.x;

            if (answerWidth > maxQuestionWidth)

                maxQuestionWidth = Mathf.FloorToInt(answerWidth);
        }

        // The RTL answers are wrapped to maxQuestionWidth once and cached; LTR keeps answers as
        // the base class set them.
        if (!answersUpdated)
        {
            if (isRTL)
            {
                answers = new string[0];

                for (i = 0; i < rawAnswers.Length; i++)
                    answers = answers.Concat(new string[] { kConverter.TextToRTL(rawAnswers[i], maxQuestionWidth, styleAnswerLabel) }).ToArray();

                UpdateHeight();
                answersUpdated = true;
            }
        }

        // Centers the answer block plus badge, using integer halves of maxQuestionWidth and
        // letterOffset. With width 400, maxQuestionWidth 200 and letterOffset 40, LTR gives 120
        // (badge at 80, text 120 to 320) and RTL gives 320, the right edge.
        float answerPosX = (!isRTL) ? ((rect.width / 2) - (maxQuestionWidth / 2) + (letterOffset / 2)) : ((rect.width / 2) + (maxQuestionWidth / 2) + (letterOffset / 2));

        for (i = 0; i < answers.Length; i++)
        {
            // Before an answer is recorded every row keeps the Normal styles; afterwards each
            // branch sets both styles, so no row inherits the previous row's colouring.
            if (clickedAnswer > -1 && correctAnswer > -1)
            {
                if (i == clickedAnswer && i != correctAnswer)
                {
                    styleLetter = GUI.skin.GetStyle("Quiz Game Letter Wrong");
                    styleAnswerLabel = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
                }
                else if (i == correctAnswer)
                {
                    styleLetter = GUI.skin.GetStyle("Quiz Game Letter Correct");
                    styleAnswerLabel = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
                }
                else
                {
                    styleLetter = GUI.skin.GetStyle("Quiz Game Letter Normal");
                    styleAnswerLabel = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
                }
            }
            
            // A row is at least the button's fixed height and grows to fit wrapped answer text.
            int answerHeight = Mathf.FloorToInt(styleButton.fixedHeight);
            int height3 = Mathf.FloorToInt(styleAnswerLabel.CalcHeight(new GUIContent(answers[i]), maxQuestionWidth));

            if (height3 > answerHeight)

                answerHeight = height3;

            answerHeight += styleButton.margin.top + styleButton.margin.bottom;

            Rect rectBtn = new Rect(0, posY, rect.width, answerHeight);

            // Clicks are accepted only while buttons are enabled and no answer is recorded, so
            // each question takes a single click.
            if (buttonsEnabled)
            {
                if (clickedAnswer < 0)
                {
                    if (GUI.Button(rectBtn, "", GUIStyle.none))
                    {
                        DoAnswerClick(i);
                    }
                }
            }

            float letterPosX;

            if (isRTL)

                letterPosX = answerPosX - maxQuestionWidth - letterOffset;

            else

                letterPosX = answerPosX;

            Rect aRect = new Rect(letterPosX, posY, maxQuestionWidth, answerHeight);

            GUI.Label(aRect, answers[i], styleAnswerLabel);

            // Non-Latin languages show the zero-based index; Latin ones index QUIZ_ABC_LETTERS,
            // which needs an entry for every answer.
            string letter = (!isLatin) ? "" + i : "" + kConstants.QUIZ_ABC_LETTERS[i];

            if (isRTL)

                letterPosX = answerPosX - letterOffset + styleLetter.margin.left;

            else

                letterPosX = answerPosX - letterOffset;

            // Centers the badge vertically in the row.
            Rect lRect = new Rect(letterPosX, posY + ((answerHeight / 2) - (styleLetter.fixedHeight / 2)), styleLetter.fixedWidth, styleLetter.fixedHeight);

            GUI.Label(lRect, letter, styleLetter);

            posY += answerHeight;

            // Separators go only between rows, not after the last one.
            if (i < answers.Length - 1)
            {
                Rect sRect = new Rect(0, posY, rect.width, styleSeparator.fixedHeight);

                GUI.Box(sRect, "", styleSeparator);

                posY += Mathf.FloorToInt(styleSeparator.fixedHeight);
            }
        }

        if (!heightUpdated)
        {
            // Adds the header, footer and content padding to the laid-out height; the window width
            // is left unchanged.
            int contentHeight = Mathf.FloorToInt(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + posY + 4);

            SetSize(width, contentHeight);

            heightUpdated = true;
        }
    }
}
