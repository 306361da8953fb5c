/*
 * Shows a quiz question with an optional toggle button that shows or hides a map window found in
 * the scene. The button only flips helpButtonState during drawing, and Update later compares it
 * with lastHelpButtonState to call Show or Hide, then records the new state. Setting both fields
 * together, as SetButtonState does, changes the state without a Show or Hide call. Hiding the
 * button hides the map and resets both states to off.
 */
using UnityEngine;
using System;

[Serializable]
public class WindowQuizFecskefalva : WindowQuiz
{
    public bool helpButtonState;

    /// <summary>
    /// The state last acted on; Update reacts only when helpButtonState differs from it.
    /// </summary>
    public bool lastHelpButtonState;
    public bool showButton;
    public string buttonLabel;
    public WindowMapFecskefalva windowMapFecskefalva;

    private Color tempColor;

    public WindowQuizFecskefalva()
    {
        buttonLabel = "buttonLabel";
    }

    public virtual void SetButtonVisibility(bool _showButton)
    {
        showButton = _showButton;

        if (!showButton)
        {
            // The map is hidden directly here because Update does nothing while the button is
            // hidden.
            if (windowMapFecskefalva) windowMapFecskefalva.Hide();

            helpButtonState = false;
            lastHelpButtonState = false;
        }

    }

    public virtual void SetButtonState(bool _helpButtonState)
    {
        helpButtonState = _helpButtonState;
        lastHelpButtonState = _helpButtonState;
    }
    
    public virtual void SetButtonLabel(string _buttonLabel)
    {
        buttonLabel = _buttonLabel;
    }
    
    public override void Awake()
    {
        base.Awake();
        // Looked up once; if the scene has no such window the field stays null and the map calls
        // are skipped.
        windowMapFecskefalva = (WindowMapFecskefalva)FindObjectOfType(typeof(WindowMapFecskefalva));
    }

    public override void Update()
    {
        base.Update();

        if (showButton)
        {
            if (helpButtonState != lastHelpButtonState)
            {
                if (windowMapFecskefalva)
                {
                    // The enabled checks skip Show or Hide when the map is already in the wanted
                    // state.
                    if (helpButtonState && !windowMapFecskefalva.enabled) windowMapFecskefalva.Show();
                    if (!helpButtonState && windowMapFecskefalva.enabled) windowMapFecskefalva.Hide();
                }

                lastHelpButtonState = helpButtonState;
            }
        }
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

        if (showButton)
        {
            // A copy of the current skin's "button" style, so the base quiz button style is not
            // used.
            GUIStyle _styleButton = new GUIStyle("button");

            Vector2 buttonSize = _styleButton.CalcSize(new GUIContent(buttonLabel));
            // Adds 20 pixels of width around the measured label.
            buttonSize.x += 20;

            float buttonPosX = (rect.width - buttonSize.x) * .5f;

            // Centered horizontally and placed half a button height below the question.
            Rect rectBtn = new Rect(buttonPosX, posY + (buttonSize.y * .5f), buttonSize.x, buttonSize.y);

            // The button is drawn faded while its toggle is off; the color is restored after it.
            Color windowColor = GUI.color;
            tempColor = windowColor;
            
            if (helpButtonState)
                tempColor.a = 1f;
            else
                tempColor.a = .5f;

            GUI.color = tempColor;

            if (GUI.Button(rectBtn, buttonLabel, _styleButton))
                helpButtonState = !helpButtonState;

            GUI.color = windowColor;

            // Advances twice the button height, a half-height gap above, the button, and a
            // half-height gap below: a 30-pixel button adds 60.
            posY += Mathf.FloorToInt(buttonSize.y * 2);
        }

        if (!heightUpdated)
        {
            
            // The height includes the button only when it is shown on the pass that runs this
            // resize.
            ResizeToContentSize(Mathf.FloorToInt(rect.width), posY + 4);
            
            heightUpdated = true;
        }
    }
}
