/*
 * Draws a quiz window: a question, lettered answer rows and a footer with the question counter,
 * scores and a state button. When the button state is Evaluate, the body switches to a result
 * screen with an evaluation text and a restart button. Callers fill it through SetQuestion,
 * SetAnswers or AddAnswer, SetCorrectAnswer, SetScores and SetButtonState. Clicks are raised as
 * custom events or sent as messages to the logic quiz object. The flags textsUpdated,
 * questionUpdated, answersUpdated and heightUpdated mark state as stale, so the next Content call
 * redoes the right-to-left conversion at the current width and resizes the window. Update places
 * the explanation panel beside the window and shows or hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using BralaVel;
using UnityEngine;
using UnityScript.Lang;
using Debug = BralaVel.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// answers, rawAnswers and answersIds are parallel arrays that share one index. correctAnswers and
/// clickedAnswer hold indices into them, so any reorder has to move all of them together.
/// </summary>
[Serializable]
[AddComponentMenu("Accessories/Windows/WindowQuiz")]
public class WindowQuiz : kWindow
{
   /// <summary>
   /// Key read under "windows/" in the language service data to find the window title.
   /// </summary>
   public string windowDataType;

   /// <summary>
   /// Pool that SetScores picks from at random when the score percent is exactly 100.
   /// </summary>
   public Texture2D[] imagesExcellent;

   /// <summary>
   /// Pool that SetScores picks from at random when the score percent is from 80 to 99.
   /// </summary>
   public Texture2D[] imagesRight;

   /// <summary>
   /// Evaluate makes Content draw the result screen instead of the question. The footer button
   /// texture and click action also follow this value.
   /// </summary>
   protected QuizButtonState buttonState;

   /// <summary>
   /// Answer rows are clickable only while this is true and no answer has been clicked yet.
   /// </summary>
   protected bool buttonsEnabled;

   /// <summary>
   /// Display form of the question, which ContentQuiz replaces with a wrapped right-to-left version
   /// when needed.
   /// </summary>
   protected string question;

   /// <summary>
   /// The question exactly as it was set; used for speech and for the translation id lookup.
   /// </summary>
   protected string rawQuestion;

   /// <summary>
   /// Display form of the answers, rebuilt from rawAnswers by ContentQuiz in right-to-left mode.
   /// </summary>
   protected string[] answers;

   protected string[] rawAnswers;

   /// <summary>
   /// One id per answer, built from "valasz" and a 1-based position when the answer is added.
   /// </summary>
   protected string[] answersIds;

   /// <summary>
   /// Mirrors the first entry of correctAnswers, and is -1 while none is set.
   /// </summary>
   protected int correctAnswer;

   protected int[] correctAnswers;

   /// <summary>
   /// Stays -1 until a row is clicked. Once it is set, the rows stop accepting clicks, take their
   /// right or wrong colors, and Update may show the explanation.
   /// </summary>
   protected int clickedAnswer;

   /// <summary>
   /// Zero-based; the footer shows it plus one unless the window is in inspector mode.
   /// </summary>
   protected int currentQuestion;

   protected int maxQuestion;

   protected int scoreCorrect;

   protected int scoreWrong;

   /// <summary>
   /// When false, the next draw reloads the title, and on the result screen it also reloads the
   /// evaluation texts and speaks the result.
   /// </summary>
   protected bool textsUpdated;

   /// <summary>
   /// When false in right-to-left mode, ContentQuiz re-wraps every answer at the current width.
   /// </summary>
   protected bool answersUpdated;

   protected bool questionUpdated;

   /// <summary>
   /// Cleared at the start of every Content call, so the window is resized at the end of each draw.
   /// </summary>
   protected bool heightUpdated;

   /// <summary>
   /// Set by SetScores; in this class it is only read back through GetTexturesVisible.
   /// </summary>
   protected bool texturesVisible;

   /// <summary>
   /// Picture drawn above the evaluation text. When it is null the result screen uses larger
   /// spacing instead.
   /// </summary>
   protected Texture2D textureEvaluation;

   /// <summary>
   /// The five button textures are filled by LoadButtonTextures and chosen per state by
   /// GetButtonTexture.
   /// </summary>
   protected Texture2D textureCorrect;

   protected Texture2D textureNext;

   protected Texture2D textureWaiting;

   protected Texture2D textureWrong;

   protected Texture2D textureRestart;

   /// <summary>
   /// Both dictionaries are keyed by the ids from GetWindowTexts. texts may hold right-to-left
   /// converted strings for display, while rawTexts keeps the source strings for speech.
   /// </summary>
   protected Dictionary<string, string> texts; protected Dictionary<string, string> rawTexts;

   /// <summary>
   /// Searched by GetQuestionTranslationId; boardGameQuizItems is only stored and returned.
   /// </summary>
   protected QuizItem[] quizItems;

   protected QuizItem[] boardGameQuizItems;

   /// <summary>
   /// Set by SetQuestion and consumed once, after the next draw, to speak the question and answers.
   /// </summary>
   protected bool readContent;

   /// <summary>
   /// Holds the last spoken text so the same content is not spoken twice. Show, Hide and OnDisable
   /// clear it.
   /// </summary>
   protected string lastSpeechText;

   /// <summary>
   /// Measured on each result-screen draw; the window is never resized narrower than this.
   /// </summary>
   protected Vector2 restartButtonSize;

   /// <summary>
   /// Header eye icon textures, loaded in OnSkinChanged; the enabled one shows while inspector mode
   /// is on.
   /// </summary>
   protected Texture2D eyeEnabledTexture;

   protected Texture2D eyeDisabledTexture;

   /// <summary>
   /// Created lazily by SetExplanation as a child object; windowQuizPanelShown keeps Show from
   /// being called every frame.
   /// </summary>
   protected WindowQuizPanel windowQuizPanel;

   protected bool windowQuizPanelShown;

   /// <summary>
   /// Vertical position, inside the content, of the last correct answer row drawn; Update aligns
   /// the explanation panel with it.
   /// </summary>
   protected float correctButtonY;

   /// <summary>
   /// Scaled by kGlobals.skinSize before it is added to the panel's y position.
   /// </summary>
   protected int quizPanelYOffset;

   /// <summary>
   /// Inspector mode numbers questions without the +1 offset and replaces the footer scores and
   /// state button with back and forward buttons. It also lets the explanation show before any
   /// answer is clicked.
   /// </summary>
   protected bool isInspectorWindow;

   protected bool isDefaultLogic;

   /// <summary>
   /// Receiver of every SendMessage call in this class: inspector switching, navigation and
   /// re-showing a question.
   /// </summary>
   protected GameObject logicQuizObject;

   /// <summary>
   /// questionCount and currentQuestionNum drive the inspector back and forward buttons only.
   /// </summary>
   protected int questionCount;

   protected int currentQuestionNum;

   /// <summary>
   /// Arrays start empty rather than null, so every Length check and loop works before a question
   /// is loaded. The -1 values mean no correct and no clicked answer.
   /// </summary>
   public WindowQuiz()
      {
         windowDataType = "quiz";
         imagesExcellent = new Texture2D[0] { };

         imagesRight = new Texture2D[0] { };

         buttonState = QuizButtonState.None;
         buttonsEnabled = true;
         question = string.Empty;
         rawQuestion = string.Empty;
         answers = new string[0] { };

         rawAnswers = new string[0] { };

         answersIds = new string[0] { };

         correctAnswer = -1;
         correctAnswers = new int[0] { };

         clickedAnswer = -1;
         texturesVisible = true;
         texts = new Dictionary<string, string> { };
         rawTexts = new Dictionary<string, string> { };
         quizItems = new QuizItem[0] { };

         boardGameQuizItems = new QuizItem[0] { };

         lastSpeechText = string.Empty;
         // With a skin size of 1 this puts the panel 5 pixels below the correct row's top.
         quizPanelYOffset = 5;
    }

    public override void Awake()
    {
       base.Awake();
    }

    /// <summary>
    /// The explanation counts as visible once an answer is clicked. Before that it is visible only
    /// in inspector mode, and only if the panel exists and has an explanation.
    /// </summary>
    public override void Update()
    {
       base.Update();
       bool visible = clickedAnswer > -1;
       if (!visible)
       {
          visible = isInspectorWindow;
          if (visible)
          {
             visible = windowQuizPanel != null && windowQuizPanel.HasExplanation();
          }
       }
       bool explanationVisible = visible;
       // The panel is moved only on the OnGUI path, but showing and hiding below happen in every
       // case.
       if (windowQuizPanel != null)
       {
          if (explanationVisible && k.service.UsingOnGUI())
          {
             bool panelOnLeft = false;
             if (k.data.IsRightToLeft())
             {
                // In RTL the panel goes to the left of the window if there is room there.
                // Otherwise it goes right, and the reverse applies in LTR. panelOnLeft records which
                // side was chosen and is passed to SetPosition.
                panelOnLeft = windowRect.x - (float)windowQuizPanel.width > (float)Screen.width - kScreen.rect.width;
             }
             else
             {
                // LTR example: window x 600, width 275, panel 200, screen 1024. 600+275+200=1075
                // is at least 1024, so the panel goes on the left at x 400.
                panelOnLeft = windowRect.x + windowRect.width + (float)windowQuizPanel.width >= kScreen.rect.width;
             }
             // Puts the panel top level with the correct answer row: window top, plus header
             // height, plus the row's y, plus the scaled offset.
             Vector2 panelPosition = new Vector2(0f, windowRect.y + headerRect.height + correctButtonY + (float)quizPanelYOffset * kGlobals.skinSize);
             if (panelOnLeft)
             {
                panelPosition.x = windowRect.x - (float)windowQuizPanel.width;
             }
             else
             {
                panelPosition.x = windowRect.x + windowRect.width;
             }
             windowQuizPanel.SetPosition(Mathf.FloorToInt(panelPosition.x), Mathf.FloorToInt(panelPosition.y), panelOnLeft);
          }
          // The hide branch also runs when the flag is false but the panel component is enabled,
          // which keeps the component and the flag in step.
          if (explanationVisible && windowQuizPanel.HasExplanation())
          {
             if (!windowQuizPanelShown)
             {
                windowQuizPanel.Show();
                windowQuizPanelShown = true;
             }
          }
          else if (windowQuizPanelShown || windowQuizPanel.enabled)
          {
             windowQuizPanel.Hide();
             windowQuizPanelShown = false;
          }
       }
    }

    /// <summary>
    /// Default layout for a quiz window: 275 by 314, quiz icon and type, centered title, and no
    /// close button.
    /// </summary>
    public virtual void Reset()
    {
       width = 275;
       height = 314;
       iconType = WindowIconType.Quiz;
       titleAlign = WindowTitleAlign.Center;
       windowType = WindowType.Quiz;
       closable = false;
    }

    /// <summary>
    /// Button textures are loaded only on the first initialization, before the base class sets
    /// initialized.
    /// </summary>
    public override void Initialize()
    {
       if (!initialized)
       {
          LoadButtonTextures();
       }
       base.Initialize();
    }

    /// <summary>
    /// Clears question, answers, correct indices and scores, and returns the button to None. It
    /// then marks every cached text and the height stale for the next draw.
    /// </summary>
    public virtual void ResetWindow()
    {
       ClearQuestion();
       ClearAnswers();
       ResetCorrectAnswer();
       ResetScores();
       SetButtonState(QuizButtonState.None);
       heightUpdated = false;
       textsUpdated = false;
       questionUpdated = false;
       answersUpdated = false;
    }

    /// <summary>
    /// Wrapped right-to-left text depends on the width, so a width change marks all text and the
    /// height stale. ContentQuiz calls this with the current width, which skips the invalidation.
    /// </summary>
    public override void SetSize(int newWidth, int newHeight)
    {
       if (lastWidth != newWidth)
       {
          UpdateTexts();
          UpdateQuestion();
          UpdateAnswers();
          UpdateHeight();
       }
       base.SetSize(newWidth, newHeight);
    }

    /// <summary>
    /// Does no measuring itself; the next Content call recomputes and resizes.
    /// </summary>
    public virtual void UpdateHeight()
    {
       heightUpdated = false;
    }

    public virtual void UpdateTexts()
    {
       textsUpdated = false;
    }

    public virtual void ClearQuestion()
    {
       question = string.Empty;
       rawQuestion = string.Empty;
    }

    /// <summary>
    /// Finds the quiz item whose question equals rawQuestion and whose answers hold the same
    /// strings as rawAnswers. Both lists are sorted first, so shuffling does not matter. If several
    /// items match, the last one wins. If none match, the empty string is returned.
    /// </summary>
    public virtual string GetQuestionTranslationId()
    {
       string result = string.Empty;
       string[] currentAnswers = new string[0] { };

       for (int i = 0; i < rawAnswers.Length; i = i + 1)
       {
          currentAnswers = (string[]) RuntimeServices.AddArrays(typeof(string), currentAnswers, new string[1] { rawAnswers[i] });
       }
       for (int j = 0; j < quizItems.Length; j = j + 1)
       {
          string[] itemAnswers = new string[0] { };

          for (int m = 0; m < quizItems[j].answers.Length; m = m + 1)
          {
             itemAnswers = (string[]) RuntimeServices.AddArrays(typeof(string), itemAnswers, new string[1] { quizItems[j].answers[m] });
          }
          if (quizItems[j].question == rawQuestion && RuntimeServices.op_Equality(kUtils.QuickSortString(itemAnswers), kUtils.QuickSortString(currentAnswers)))
          {
             result = quizItems[j].translationId;
          }
       }
       return result;
    }

    public virtual string GetQuestion()
    {
       return question;
    }

    public virtual string GetRawQuestion()
    {
       return rawQuestion;
    }

    /// <summary>
    /// Both fields get the same text. Any right-to-left conversion is left to ContentQuiz, because
    /// wrapping needs the drawing width. readContent makes the next draw speak the new question.
    /// </summary>
    public virtual void SetQuestion(string s)
    {
       ClearQuestion();
       question = s;
       rawQuestion = s;
       UpdateQuestion();
       readContent = true;
    }

    /// <summary>
    /// In right-to-left mode this clears questionUpdated so ContentQuiz converts rawQuestion again,
    /// and that path also marks the height stale. Left-to-right text needs no conversion, so only
    /// the height is invalidated.
    /// </summary>
    public virtual void UpdateQuestion()
    {
       if (k.data.IsRightToLeft())
       {
          questionUpdated = false;
       }
       else
       {
          UpdateHeight();
          questionUpdated = true;
       }
    }

    /// <summary>
    /// Also resets clickedAnswer and the correct indices, so SetCorrectAnswer must be called after
    /// the answers are set.
    /// </summary>
    public virtual void ClearAnswers()
    {
       answers = new string[0] { };

       rawAnswers = new string[0] { };

       answersIds = new string[0] { };

       clickedAnswer = -1;
       correctAnswer = -1;
       correctAnswers = new int[0] { };

       UpdateHeight();
    }

    public virtual string[] GetAnswers()
    {
       return answers;
    }

    public virtual string[] GetRawAnswers()
    {
       return rawAnswers;
    }

    public virtual string[] GetAnswersIds()
    {
       return answersIds;
    }

    /// <summary>
    /// Ids are numbered from 1 by position. For three answers they are valasz1, valasz2 and
    /// valasz3.
    /// </summary>
    public virtual void SetAnswers(string[] s)
    {
       ClearAnswers();
       answers = s;
       rawAnswers = s;
       answersIds = new string[0] { };

       for (int i = 0; i < answers.Length; i = i + 1)
       {
          answersIds = (string[]) RuntimeServices.AddArrays(typeof(string), answersIds, new string[1] { RuntimeServices.op_Addition("valasz", (object) (i + 1)) });
       }
       UpdateAnswers();
    }

    /// <summary>
    /// The first call creates a child GameObject with a disabled, draggable panel as wide as the
    /// window. Later calls only replace the text, and Update decides when the panel shows.
    /// </summary>
    public virtual void SetExplanation(string explanation)
    {
       if (windowQuizPanel == null)
       {
          GameObject panelObject = new GameObject("windowQuizPanel");
          windowQuizPanel = (WindowQuizPanel) panelObject.AddComponent(typeof(WindowQuizPanel));
          windowQuizPanel.transform.parent = transform;
          windowQuizPanel.enabled = false;
          windowQuizPanel.draggable = true;
          windowQuizPanel.SetWidth(width);
          windowQuizPanel.Initialize();
       }
       windowQuizPanel.SetExplanation(explanation);
    }

    /// <summary>
    /// Strings rejected by kUtils.StringEmpty are skipped. The id uses the new array length, so the
    /// third added answer gets valasz3. UpdateAnswers runs whether or not anything was added.
    /// </summary>
    public virtual void AddAnswer(string s)
    {
       if (!kUtils.StringEmpty(s))
       {
          answers = (string[]) RuntimeServices.AddArrays(typeof(string), answers, new string[1] { s });
          rawAnswers = (string[]) RuntimeServices.AddArrays(typeof(string), rawAnswers, new string[1] { s });
          answersIds = (string[]) RuntimeServices.AddArrays(typeof(string), answersIds, new string[1] { RuntimeServices.op_Addition("valasz", (object) answers.Length) });
       }
       UpdateAnswers();
    }

    /// <summary>
    /// Besides invalidating the answer text, this makes the exercise visible under the Quiz lock
    /// whenever there is at least one answer.
    /// </summary>
    public virtual void UpdateAnswers()
    {
       if (kService.data.IsRightToLeft())
       {
          answersUpdated = false;
       }
       else
       {
          UpdateHeight();
          answersUpdated = true;
       }
       if (answers.Length > 0)
       {
          k.control.SetExerciseVisible(true, ExerciseLockType.Quiz);
       }
    }

    /// <summary>
    /// Makes count random pair swaps, and each swap moves the entry in all three parallel arrays.
    /// If exactly one of the two positions was correct, that index is remapped. Example: correct
    /// {0}, swap 0 and 2, and it becomes {2}. If both or neither were correct, the set stays the
    /// same. With a single answer both picks are 0, so nothing moves.
    /// </summary>
    public virtual void ShuffleAnswers(int count)
    {
       for (int i = 0; i < count; i = i + 1)
       {
          int first = Random.Range(0, rawAnswers.Length);
          int second = Random.Range(0, rawAnswers.Length);
          if (first != second)
          {
             string temp = answers[first];
             answers[first] = answers[second];
             answers[second] = temp;
             temp = rawAnswers[first];
             rawAnswers[first] = rawAnswers[second];
             rawAnswers[second] = temp;
             temp = answersIds[first];
             answersIds[first] = answersIds[second];
             answersIds[second] = temp;
             if (Array.IndexOf<int>(correctAnswers, first) > -1 && Array.IndexOf<int>(correctAnswers, second) <= -1)
             {
                for (int j = 0; j < correctAnswers.Length; j = j + 1)
                {
                   if (correctAnswers[j] == first)
                   {
                      correctAnswers[j] = second;
                   }
                }
             }
             else if (Array.IndexOf<int>(correctAnswers, first) <= -1 && Array.IndexOf<int>(correctAnswers, second) > -1)
             {
                for (int m = 0; m < correctAnswers.Length; m = m + 1)
                {
                   if (correctAnswers[m] == second)
                   {
                      correctAnswers[m] = first;
                   }
                }
             }
             // Keeps correctAnswer equal to the first correct index after any remap.
             if (correctAnswers.Length > 0)
             {
                correctAnswer = correctAnswers[0];
             }
          }
       }
    }

    /// <summary>
    /// Always returns null in this class.
    /// </summary>
    public virtual string GetCurrentQuizItemTranslationId()
    {
       return null;
    }

    /// <summary>
    /// Builds one utterance of the question followed by each answer and " . ". For question Q with
    /// answers A and B it gives "Q A . B . ". The text is sent only when it differs from the last
    /// one spoken and is not blank.
    /// </summary>
    public virtual void ReadContent()
    {
       string speechText = RuntimeServices.op_Addition(rawQuestion, " ");
       string[] answerList = rawAnswers;
       int i = 0;
       int length = answerList.Length;
       while (i < length)
       {
          string answer = answerList[i];
          speechText = RuntimeServices.op_Addition(speechText, RuntimeServices.op_Addition(answer, " . "));
          i++;
       }
       if (lastSpeechText != speechText)
       {
          if (speechText != null && speechText.Trim() != string.Empty)
          {
             k.textToSpeech.GetSpeechByType(speechText, "WindowQuiz");
          }
          lastSpeechText = speechText;
       }
    }

    /// <summary>
    /// Counted from rawAnswers, which the right-to-left rebuild of answers never replaces.
    /// </summary>
    public virtual int GetAnswersCount()
    {
       return rawAnswers.Length;
    }

    public virtual void ResetCorrectAnswer()
    {
       correctAnswer = -1;
       correctAnswers = new int[0] { };
    }

    /// <summary>
    /// Appends rather than replaces, so several correct answers can be set. A new question needs
    /// ClearAnswers or ResetCorrectAnswer first. The clicked answer is also cleared.
    /// </summary>
    public virtual void SetCorrectAnswer(int index)
    {
       correctAnswers = (int[]) RuntimeServices.AddArrays(typeof(int), correctAnswers, new int[1] { index });
       if (correctAnswers.Length > 0)
       {
          correctAnswer = correctAnswers[0];
       }
       clickedAnswer = -1;
    }

    public virtual int[] GetCorrectAnswers()
    {
       return correctAnswers;
    }

    public virtual bool HasCorrectAnswer()
    {
       return correctAnswers.Length > 0;
    }

    public virtual int GetClickedAnswer()
    {
       return clickedAnswer;
    }

    public virtual bool HasClickedAnswer()
    {
       return clickedAnswer > -1;
    }

    public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
    {
       SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, true);
    }

    /// <summary>
    /// The evaluation picture is cleared first. It is set again only when showTextures is true and
    /// the percent is 100 (excellent pool) or 80 to 99 (right pool). Example: 4 correct and 1 wrong
    /// gives 80, which picks from imagesRight.
    /// </summary>
    public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures)
    {
       scoreCorrect = _scoreCorrect;
       scoreWrong = _scoreWrong;
       currentQuestion = _currentQuestion;
       maxQuestion = _maxQuestion;
       SetTextures(null);
       SetTexturesVisible(false);
       if (showTextures)
       {
          Texture2D texture = null;
          int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
          if (scorePercent == 100)
          {
             texture = GetRandomTexture(imagesExcellent);
             SetTextures(texture);
             SetTexturesVisible(true);
          }
          else if (scorePercent >= 80)
          {
             texture = GetRandomTexture(imagesRight);
             SetTextures(texture);
             SetTexturesVisible(true);
          }
       }
    }

    /// <summary>
    /// All zeros give a percent of 0, so no evaluation picture is chosen.
    /// </summary>
    public virtual void ResetScores()
    {
       SetScores(0, 0, 0, 0);
    }

    /// <summary>
    /// True once SetExplanation has created the panel, whatever text it holds.
    /// </summary>
    public virtual bool HasExplanation()
    {
       return windowQuizPanel != null;
    }

    /// <summary>
    /// Entering Evaluate also hides the exercise under the Quiz lock; other states leave its
    /// visibility alone.
    /// </summary>
    public virtual void SetButtonState(QuizButtonState state)
    {
       buttonState = state;
       if (state == QuizButtonState.Evaluate)
       {
          k.control.SetExerciseVisible(false, ExerciseLockType.Quiz);
       }
    }

    public virtual QuizButtonState GetButtonState()
    {
       return buttonState;
    }

    public virtual void SetButtonsEnabled(bool _enabled)
    {
       buttonsEnabled = _enabled;
    }

    public virtual bool GetButtonsEnabled()
    {
       return buttonsEnabled;
    }

    public virtual void SetTexturesVisible(bool visible)
    {
       texturesVisible = visible;
    }

    public virtual bool GetTexturesVisible()
    {
       return texturesVisible;
    }

    /// <summary>
    /// Linear scan that stops at the first match; an empty array gives false.
    /// </summary>
    public virtual bool IsIntInArray(int _int, int[] _array)
    {
       bool result = false;
       for (int i = 0; i < _array.Length; i = i + 1)
       {
          if (_array[i] == _int)
          {
             result = true;
             break;
          }
       }
       return result;
    }

    /// <summary>
    /// Stores the array reference as given.
    /// </summary>
    public virtual void SetBoardGameQuizItems(QuizItem[] _quizItems, bool updateButtonVisible)
    {
       boardGameQuizItems = _quizItems;
    }

    public virtual void SetBoardGameQuizItems(QuizItem[] _quizItems)
    {
       SetBoardGameQuizItems(_quizItems, false);
    }

    public virtual QuizItem[] GetQuizItems()
    {
       return quizItems;
    }

    public virtual void SetQuizItems(QuizItem[] _quizItems)
    {
       quizItems = _quizItems;
    }

    public virtual QuizItem[] GetBoardGameQuizItems()
    {
       return boardGameQuizItems;
    }

    /// <summary>
    /// Clearing heightUpdated here means each draw ends with a resize to the measured content.
    /// Speech runs after drawing, once per SetQuestion.
    /// </summary>
    public override void Content(Rect rect, bool isRTL, Event @event)
    {
       heightUpdated = false;
       if (buttonState == QuizButtonState.Evaluate)
       {
          ContentEvaluate(rect, isRTL, @event);
       }
       else
       {
          ContentQuiz(rect, isRTL, @event);
       }
       if (readContent)
       {
          ReadContent();
          readContent = false;
       }
    }

    /// <summary>
    /// The first draw after texts go stale loads the title and the evaluation strings and speaks
    /// the raw evaluation text. The view is stacked with GUILayout: an optional picture, the
    /// evaluation text, a separator and the restart button. Their heights are summed by hand in
    /// contentHeight for the final resize.
    /// </summary>
    protected virtual void ContentEvaluate(Rect rect, bool isRTL, Event @event)
    {
       if (!textsUpdated)
       {
          GetWindowTitle();
          GetWindowTexts();
          k.textToSpeech.GetSpeechByType(GetRawEvaluationText(GetScorePercent(scoreCorrect, scoreWrong)), "WindowQuiz");
          textsUpdated = true;
       }
       int contentHeight = 0;
       int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
       GUIStyle boldLabelStyle = GUI.skin.GetStyle("Label Bold");
       GUIStyle restartButtonStyle = GUI.skin.GetStyle("Evaluate Button Restart");
       GUIStyle redLabelStyle = GUI.skin.GetStyle("Label Red Bold");
       GUIStyle separatorStyle = GUI.skin.GetStyle("Evaluate Separator");
       GUIStyle iconStyle = GUI.skin.GetStyle("Text Game Evaluation Icon");
       GUILayout.BeginVertical(new GUILayoutOption[0]);
       GUILayout.BeginHorizontal(new GUILayoutOption[0]);
       if ((bool)textureEvaluation)
       {
          GUILayout.BeginVertical(new GUILayoutOption[0]);
          GUILayout.Space(25f * kGlobals.skinSize);
          contentHeight += Mathf.FloorToInt(25f * kGlobals.skinSize);
          GUILayout.BeginHorizontal(new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          iconStyle.normal.background = textureEvaluation;
          // Keeps the picture's aspect ratio at the style's fixed height. With a fixed height of
          // 64 and a 200 by 100 texture, the width is 128.
          iconStyle.fixedWidth = iconStyle.fixedHeight * ((float)textureEvaluation.width * 1f / ((float)textureEvaluation.height * 1f));
          GUILayout.Box(string.Empty, iconStyle, new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.EndHorizontal();
          GUILayout.EndVertical();
          contentHeight += Mathf.FloorToInt(iconStyle.fixedHeight);
       }
       GUILayout.EndHorizontal();
       // The gap is 25 skin units when a picture is shown and 50 when there is none, so the text
       // sits lower when alone.
       GUILayout.Space((float)((!textureEvaluation) ? 50 : 25) * kGlobals.skinSize);
       contentHeight += Mathf.FloorToInt((float)((!textureEvaluation) ? 50 : 25) * kGlobals.skinSize);
       GUILayout.BeginHorizontal(new GUILayoutOption[0]);
       GUILayout.FlexibleSpace();
       // Scores of 80 and above use the green style, lower scores the red one.
       GUILayout.Label(GetEvaluationText(scorePercent), (GUIStyle)((scorePercent >= 80) ? "Label Green Bold" : "Label Red Bold"), new GUILayoutOption[0]);
       // contentHeight mirrors the layout heights by hand so the window can be resized to fit. Any new
       // GUILayout element above needs its height added here too.
       int textHeight = Mathf.FloorToInt(boldLabelStyle.CalcHeight(new GUIContent(GetEvaluationText(scorePercent)), rect.width));
       contentHeight += textHeight + redLabelStyle.margin.top + redLabelStyle.margin.bottom;
       GUILayout.FlexibleSpace();
       GUILayout.EndHorizontal();
       GUILayout.Space((float)((!textureEvaluation) ? 50 : 25) * kGlobals.skinSize);
       contentHeight += Mathf.FloorToInt((float)((!textureEvaluation) ? 50 : 25) * kGlobals.skinSize);
       GUILayout.Box(string.Empty, separatorStyle, new GUILayoutOption[0]);
       contentHeight += Mathf.FloorToInt(separatorStyle.fixedHeight + (float)separatorStyle.margin.top + (float)separatorStyle.margin.bottom);
       // GetWindowTexts adds a restartButton entry in every case, using the placeholder when the
       // text is missing.
       if (GUILayout.Button(texts["restartButton"], restartButtonStyle, new GUILayoutOption[0]))
       {
          DoRestartClick();
       }
       restartButtonSize = restartButtonStyle.CalcSize(new GUIContent(texts["restartButton"]));
       contentHeight += Mathf.FloorToInt(restartButtonStyle.fixedHeight);
       GUILayout.EndVertical();
       if (!heightUpdated)
       {
          // Adds 4 skin units of slack. The width is widened to the restart button's measured
          // width when that is larger.
          int height = contentHeight + Mathf.FloorToInt(4f * kGlobals.skinSize);
          ResizeToContentSize(Mathf.FloorToInt(Mathf.Max(rect.width, restartButtonSize.x)), Mathf.FloorToInt((float)height));
          heightUpdated = true;
       }
    }

    /// <summary>
    /// Draws with absolute GUI rectangles. First the question label, then one row per answer, each
    /// with a letter or number and a label. The rows share one label width so they line up, and the
    /// block of letter plus label is centered.
    /// </summary>
    protected virtual void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
       if (!textsUpdated)
       {
          GetWindowTitle();
          textsUpdated = true;
       }
       bool isLatin = kService.data.IsLatin();
       GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
       GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
       GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
       GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
       GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
       int contentHeight = 0;
       int answerIndex = 0;
       // The question is wrapped at the current width once per invalidation, and that changes its
       // height.
       if (!questionUpdated && isRTL)
       {
          question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
          UpdateHeight();
          questionUpdated = true;
       }
       contentHeight += questionStyle.margin.top;
       int questionHeight = Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(question), rect.width));
       GUI.Label(new Rect(0f, (float)contentHeight, rect.width, (float)questionHeight), question, questionStyle);
       contentHeight += questionHeight + questionStyle.margin.bottom;
       int labelWidth = 0;
       int letterWidth = Mathf.FloorToInt(letterStyle.fixedWidth + (float)letterStyle.margin.left + (float)letterStyle.margin.right);
       // labelWidth becomes the widest answer, capped so a letter still fits. Example: rect width
       // 275, letterWidth 35, answers measuring 120 and 300. The cap is 240, so labelWidth is 240.
       for (answerIndex = 0; answerIndex < rawAnswers.Length; answerIndex = answerIndex + 1)
       {
          string answerText = (!isRTL) ? rawAnswers[answerIndex] : kConverter.TextToRTL(rawAnswers[answerIndex]);
          float answerWidth = Mathf.Min(answerStyle.CalcSize(new GUIContent(answerText)).x, rect.width - (float)letterWidth);
          if (!(answerWidth <= (float)labelWidth))
          {
             labelWidth = Mathf.FloorToInt(answerWidth);
          }
       }
       // Rebuilds answers from rawAnswers, wrapped to the room left beside the letter.
       if (!answersUpdated && isRTL)
       {
          answers = new string[0] { };

          for (answerIndex = 0; answerIndex < rawAnswers.Length; answerIndex = answerIndex + 1)
          {
             answers = (string[]) RuntimeServices.AddArrays(typeof(string), answers, new string[1] { kConverter.TextToRTL(rawAnswers[answerIndex], rect.width - (float)letterWidth, answerStyle) });
          }
          UpdateHeight();
          answersUpdated = true;
       }
       // Centers the block formed by letter column and answer column. In RTL, letterColumnRight is
       // the right edge and the label is placed to its left at labelX.
       float letterColumnRight = (!isRTL) ? (rect.width / 2f - (float)(labelWidth / 2) + (float)(letterWidth / 2)) : (rect.width / 2f + (float)(labelWidth / 2) + (float)(letterWidth / 2));
       for (answerIndex = 0; answerIndex < answers.Length; answerIndex = answerIndex + 1)
       {
          // Coloring starts only after a click and when correct answers are known. The clicked
          // wrong row turns red, every correct row turns green, and the rest stay normal. The
          // style variables carry over between rows, so the normal styles must be set again
          // explicitly.
          if (clickedAnswer > -1 && correctAnswers.Length > 0)
          {
             if (answerIndex == clickedAnswer && Array.IndexOf<int>(correctAnswers, answerIndex) <= -1)
             {
                letterStyle = GUI.skin.GetStyle("Quiz Game Letter Wrong");
                answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
             }
             else if (Array.IndexOf<int>(correctAnswers, answerIndex) > -1)
             {
                letterStyle = GUI.skin.GetStyle("Quiz Game Letter Correct");
                answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
             }
             else
             {
                letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
                answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
             }
          }
          // The row is as tall as the button style or the wrapped label, whichever is greater,
          // plus the button margins.
          int rowHeight = Mathf.FloorToInt(buttonStyle.fixedHeight);
          int labelHeight = Mathf.FloorToInt(answerStyle.CalcHeight(new GUIContent(answers[answerIndex]), (float)labelWidth));
          if (labelHeight > rowHeight)
          {
             rowHeight = labelHeight;
          }
          rowHeight += buttonStyle.margin.top + buttonStyle.margin.bottom;
          Rect rowRect = new Rect(0f, (float)contentHeight, rect.width, (float)rowHeight);
          // With several correct answers the last one drawn decides where the explanation panel
          // sits.
          if (Array.IndexOf<int>(correctAnswers, answerIndex) > -1)
          {
             correctButtonY = rowRect.y;
          }
          // An invisible button covers the whole row. Setting clickedAnswer closes it, so only one
          // answer per question can be clicked.
          if (buttonsEnabled && clickedAnswer < 0 && GUI.Button(rowRect, string.Empty, GUIStyle.none))
          {
             DoAnswerClick(answerIndex);
          }
          // LTR example: width 275, labelWidth 120, letterWidth 35. Then letterColumnRight = 137.5
          // - 60 + 17 = 94.5, the label spans 94.5 to 214.5 and the letter starts at 59.5.
          float labelX = (!isRTL) ? letterColumnRight : (letterColumnRight - (float)labelWidth - (float)letterWidth);
          Rect labelRect = new Rect(labelX, (float)contentHeight, (float)labelWidth, (float)rowHeight);
          GUI.Label(labelRect, answers[answerIndex], answerStyle);
          // Latin scripts use QUIZ_ABC_LETTERS by answer index. Other scripts show a 1-based
          // number passed through TextToRTL.
          string letterText = (!isLatin) ? kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, (object)(answerIndex + 1))) : RuntimeServices.op_Addition(string.Empty, (object)kConstants.QUIZ_ABC_LETTERS[answerIndex]);
          float x = (!isRTL) ? (letterColumnRight - (float)letterWidth) : (letterColumnRight - (float)letterWidth + (float)letterStyle.margin.left);
          // Centers the letter vertically in the row; rowHeight / 2 is integer division.
          Rect letterRect = new Rect(x, (float)contentHeight + ((float)(rowHeight / 2) - letterStyle.fixedHeight / 2f), letterStyle.fixedWidth, letterStyle.fixedHeight);
          GUI.Label(letterRect, letterText, letterStyle);
          contentHeight += rowHeight;
          // Separators go only between rows, never after the last one.
          if (answerIndex < answers.Length - 1)
          {
             Rect separatorRect = new Rect(0f, (float)contentHeight, rect.width, separatorStyle.fixedHeight);
             GUI.Box(separatorRect, string.Empty, separatorStyle);
             contentHeight += Mathf.FloorToInt(separatorStyle.fixedHeight);
          }
       }
       // Total height is header + footer + content padding + the measured content + 4. Passing the
       // current width lets SetSize skip text invalidation.
       if (!heightUpdated)
       {
          int height = Mathf.FloorToInt(headerStyle.fixedHeight + footerStyle.fixedHeight + (float)contentStyle.padding.top + (float)contentStyle.padding.bottom + (float)contentHeight + 4f);
          SetSize(width, height);
          heightUpdated = true;
       }
    }

    /// <summary>
    /// The eye toggle appears only under default logic and not on the result screen. It sits at the
    /// left edge in right-to-left mode and at the right edge otherwise, and its texture reflects
    /// inspector mode.
    /// </summary>
    protected override void Header(Rect rect, bool isRTL, Event @event)
    {
       base.Header(rect, isRTL, @event);
       if (isDefaultLogic && buttonState != QuizButtonState.Evaluate)
       {
          GUIStyle eyeStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Window Icon Eye");
          Vector2 iconSize = eyeStyle.CalcSize(new GUIContent(string.Empty));
          eyeStyle.normal.background = ((!isInspectorWindow) ? eyeDisabledTexture : eyeEnabledTexture);
          float x;
          if (isRTL)
          {
             x = (float)eyeStyle.margin.left;
          }
          else
          {
             x = rect.width - (float)eyeStyle.margin.right - iconSize.x;
          }
          Rect buttonRect = new Rect(x, (float)eyeStyle.margin.top, iconSize.x, iconSize.y);
          if (GUI.Button(buttonRect, string.Empty, eyeStyle))
          {
             StartCoroutine_Auto(SwitchInspectorWindow());
          }
       }
    }

   /// <summary>
   /// Sends the enable or disable message based on the current mode, then waits for the end of the
   /// frame. The flag is read again after the wait, so the follow-up is ButtonClickNext if
   /// inspector mode is now on, otherwise DoStartQueue. DontRequireReceiver suppresses errors when
   /// no handler exists.
   /// </summary>
   protected virtual IEnumerator SwitchInspectorWindow()
   {
      if (!isInspectorWindow)
      {
         logicQuizObject.SendMessage("EnableDebugLogicWindow", SendMessageOptions.DontRequireReceiver);
      }
      else
      {
         logicQuizObject.SendMessage("DisableDebugLogicWindow", SendMessageOptions.DontRequireReceiver);
      }
      yield return new WaitForEndOfFrame();
      if (isInspectorWindow)
      {
         logicQuizObject.SendMessage("ButtonClickNext", SendMessageOptions.DontRequireReceiver);
      }
      else
      {
         logicQuizObject.SendMessage("DoStartQueue", SendMessageOptions.DontRequireReceiver);
      }
   }

    /// <summary>
    /// Lays out the footer with GUILayout inside the footer rect. In right-to-left mode the state
    /// button comes first and the counters follow. Otherwise the counters come first, followed by
    /// the inspector navigation or the state button.
    /// </summary>
    protected override void Footer(Rect rect, bool isRTL, Event @event)
    {
       base.Footer(rect, isRTL, @event);
       GUIStyle scoreStyle = GUI.skin.GetStyle("Quiz Game Score Label");
       GUIStyle stateButtonStyle = GUI.skin.GetStyle("Quiz State Button");
       Texture2D buttonTexture = null;
       GUILayout.BeginArea(rect);
       GUILayout.BeginHorizontal(new GUILayoutOption[0]);
       if (isRTL)
       {
          buttonTexture = GetButtonTexture(buttonState);
          // Only Next and Evaluate react to a click: Next raises the next event and Evaluate
          // restarts. Other states draw a button that does nothing.
          if (GUILayout.Button(new GUIContent(buttonTexture), (GUIStyle)"Quiz State Button", new GUILayoutOption[0]))
          {
             if (buttonState == QuizButtonState.Next)
             {
                DoNextClick();
             }
             else if (buttonState == QuizButtonState.Evaluate)
             {
                DoRestartClick();
             }
          }
          GUILayout.Box(string.Empty, (GUIStyle)"Quiz State Button Separator", new GUILayoutOption[0]);
          GUILayout.BeginVertical(new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.BeginHorizontal(new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          string scorePrefix = string.Empty;
          object questionNumber;
          if (k.data.IsRightToLeft())
          {
             string emptyText = string.Empty;
             // The counter shows currentQuestion + 1 normally and currentQuestion unchanged in
             // inspector mode. currentQuestion 0 with max 10 shows "1/10".
             int questionIndex = currentQuestion;
             int offset;
             if (isInspectorWindow)
             {
                offset = 0;
             }
             else
             {
                offset = 1;
             }
             questionNumber = kConverter.TextToRTL(RuntimeServices.op_Addition(emptyText, (object)(questionIndex + offset)));
          }
          else
          {
             int questionIndex = currentQuestion;
             int offset;
             if (isInspectorWindow)
             {
                offset = 0;
             }
             else
             {
                offset = 1;
             }
             questionNumber = questionIndex + offset;
          }
          // In right-to-left mode both numbers go through TextToRTL before the string is joined.
          GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(scorePrefix, questionNumber), "/"), (!k.data.IsRightToLeft()) ? ((object) maxQuestion) : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, (object) maxQuestion))), scoreStyle, new GUILayoutOption[0]);
          GUILayout.Box(string.Empty, (GUIStyle)"Quiz Game Score Icon All", new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.Label(RuntimeServices.op_Addition(string.Empty, (!k.data.IsRightToLeft()) ? ((object) scoreCorrect) : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, (object) scoreCorrect))), scoreStyle, new GUILayoutOption[0]);
          GUILayout.Box(string.Empty, (GUIStyle)"Quiz Game Score Icon Correct", new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.Label(RuntimeServices.op_Addition(string.Empty, (!k.data.IsRightToLeft()) ? ((object) scoreWrong) : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, (object) scoreWrong))), scoreStyle, new GUILayoutOption[0]);
          GUILayout.Box(string.Empty, (GUIStyle)"Quiz Game Score Icon Wrong", new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.EndHorizontal();
          GUILayout.FlexibleSpace();
          GUILayout.EndVertical();
       }
       else
       {
          GUILayout.BeginVertical(new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.BeginHorizontal(new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          GUILayout.Box(string.Empty, (GUIStyle)"Quiz Game Score Icon All", new GUILayoutOption[0]);
          string scorePrefix = string.Empty;
          int questionIndex = currentQuestion;
          int offset;
          if (isInspectorWindow)
          {
             offset = 0;
          }
          else
          {
             offset = 1;
          }
          GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(scorePrefix, (object)(questionIndex + offset)), "/"), (object)maxQuestion), scoreStyle, new GUILayoutOption[0]);
          GUILayout.FlexibleSpace();
          // Inspector mode hides both score counters.
          if (!isInspectorWindow)
          {
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz Game Score Icon Correct", new GUILayoutOption[0]);
             GUILayout.Label(RuntimeServices.op_Addition(string.Empty, (object)scoreCorrect), scoreStyle, new GUILayoutOption[0]);
             GUILayout.FlexibleSpace();
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz Game Score Icon Wrong", new GUILayoutOption[0]);
             GUILayout.Label(RuntimeServices.op_Addition(string.Empty, (object)scoreWrong), scoreStyle, new GUILayoutOption[0]);
             GUILayout.FlexibleSpace();
          }
          GUILayout.EndHorizontal();
          GUILayout.FlexibleSpace();
          GUILayout.EndVertical();
          if (isInspectorWindow)
          {
             // The inactive styles are used when there is no previous or next question. The click
             // is checked against the same condition again, so an inactive button sends nothing.
             GUIStyle backStyle = k.skinManager.GetCurrentGUISkin().GetStyle((!InspectorHasPreviousQuestion()) ? "Tool Bar Button Back Inactive" : "Tool Bar Button Back");
             GUIStyle forwardStyle = k.skinManager.GetCurrentGUISkin().GetStyle((!InspectorHasNextQuestion()) ? "Tool Bar Button Forward Inactive" : "Tool Bar Button Forward");
               backStyle.margin.left = 0;
               backStyle.margin.right = 0;
               forwardStyle.margin.left = 0;
               forwardStyle.margin.right = 0;
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz State Button Separator", new GUILayoutOption[0]);
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz State Button Separator Light", new GUILayoutOption[0]);
             if (GUILayout.Button(string.Empty, backStyle, new GUILayoutOption[0]) && InspectorHasPreviousQuestion())
             {
                logicQuizObject.SendMessage("ButtonClickPrevious", SendMessageOptions.DontRequireReceiver);
             }
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz State Button Separator", new GUILayoutOption[0]);
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz State Button Separator Light", new GUILayoutOption[0]);
             if (GUILayout.Button(string.Empty, forwardStyle, new GUILayoutOption[0]) && InspectorHasNextQuestion())
             {
                logicQuizObject.SendMessage("ButtonClickNext", SendMessageOptions.DontRequireReceiver);
             }
          }
          else
          {
             GUILayout.Box(string.Empty, (GUIStyle)"Quiz State Button Separator", new GUILayoutOption[0]);
             buttonTexture = GetButtonTexture(buttonState);
             if (GUILayout.Button(new GUIContent(buttonTexture), (GUIStyle)"Quiz State Button", new GUILayoutOption[0]))
             {
                if (buttonState == QuizButtonState.Next)
                {
                   DoNextClick();
                }
                else if (buttonState == QuizButtonState.Evaluate)
                {
                   DoRestartClick();
                }
             }
          }
       }
       GUILayout.EndHorizontal();
       GUILayout.EndArea();
    }

    public virtual void SetLogicQuizObject(GameObject _logicQuizObject)
    {
       logicQuizObject = _logicQuizObject;
    }

    public virtual void SetDefaultLogic(bool _isDefaultLogic)
    {
       isDefaultLogic = _isDefaultLogic;
    }

    public virtual bool IsDefaultLogic()
    {
       return isDefaultLogic;
    }

    public virtual void SetInspectorWindow(bool _isInspectorWindow)
    {
       isInspectorWindow = _isInspectorWindow;
    }

    public virtual void SetQuestionCount(int _questionCount)
    {
       questionCount = _questionCount;
    }

    public virtual void SetCurrentQuestionNum(int _currentQuestionNum)
    {
       currentQuestionNum = _currentQuestionNum;
    }

    /// <summary>
    /// Example: with 5 questions and current number 5 there is no next. Previous requires a number
    /// above 1, so numbering is 1-based.
    /// </summary>
    public virtual bool InspectorHasNextQuestion()
    {
       return questionCount > currentQuestionNum;
    }

    public virtual bool InspectorHasPreviousQuestion()
    {
       return currentQuestionNum > 1;
    }

    /// <summary>
    /// Picks one of four loading paths. The development skin loads from Resources using
    /// developmentSkinPrefix; otherwise skinManager.LoadAsset is used with the skin prefix. Names
    /// follow prefix + " " + texture name, with " RTL" appended in right-to-left mode. Any
    /// exception ends loading silently, and textures not yet reached keep their earlier values.
    /// </summary>
    protected virtual void LoadButtonTextures()
    {
       string prefix = string.Empty;
       SkinStruct skin = kSkinManager.skin;
       try
       {
          if (k.skinManager.developmentSkin)
          {
             if (k.data.IsRightToLeft())
             {
                prefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.SKIN_GUI_MISC, "/"), k.skinManager.developmentSkinPrefix), kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);

                textureCorrect = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT), " RTL")) as Texture2D);
                textureNext = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT), " RTL")) as Texture2D);
                textureWaiting = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING), " RTL")) as Texture2D);
                textureWrong = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG), " RTL")) as Texture2D);
                textureRestart = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART), " RTL")) as Texture2D);
                return;
             }
             prefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.SKIN_GUI_MISC, "/"), k.skinManager.developmentSkinPrefix), kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);

             textureCorrect = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT)) as Texture2D);
             textureNext = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT)) as Texture2D);
             textureWaiting = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING)) as Texture2D);
             textureWrong = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG)) as Texture2D);
             textureRestart = (Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART)) as Texture2D);
             return;
          }
          else if (k.data.IsRightToLeft())
          {
             prefix = RuntimeServices.op_Addition(skin.prefix, kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);
             textureCorrect = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT), " RTL"), typeof(Texture2D)) as Texture2D);
             textureNext = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT), " RTL"), typeof(Texture2D)) as Texture2D);
             textureWaiting = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING), " RTL"), typeof(Texture2D)) as Texture2D);
             textureWrong = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG), " RTL"), typeof(Texture2D)) as Texture2D);
             textureRestart = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART), " RTL"), typeof(Texture2D)) as Texture2D);
             return;
          }
          else
          {
             prefix = RuntimeServices.op_Addition(skin.prefix, kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);

             textureCorrect = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT), typeof(Texture2D)) as Texture2D);
             textureNext = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT), typeof(Texture2D)) as Texture2D);
             textureWaiting = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING), typeof(Texture2D)) as Texture2D);
             textureWrong = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG), typeof(Texture2D)) as Texture2D);
             textureRestart = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(prefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART), typeof(Texture2D)) as Texture2D);
          }
       }
       catch (Exception)
       {
       }
    }

    /// <summary>
    /// The title stays the triple-dots placeholder when the key is absent. If the lookup throws, an
    /// error is logged. rawTitle keeps the unconverted text.
    /// </summary>
    protected virtual void GetWindowTitle()
    {
       title = kConstants.STRING_TRIPLE_DOTS;
       if (kJson.JsonContainsKey(kData.language.service, RuntimeServices.op_Addition("windows/", windowDataType)))
       {
          try
          {
             title = kJson.JsonToString(kData.language.service["windows"][windowDataType]["title"]);
             rawTitle = title;
             if (k.data.IsRightToLeft())
             {
                title = kConverter.TextToRTL(title);
             }
          }
          catch (Exception)
          {
             Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
          }
       }
    }

    /// <summary>
    /// None, and any state not listed, gives null, so the footer button has no image.
    /// </summary>
    protected virtual Texture2D GetButtonTexture(QuizButtonState state)
    {
       Texture2D result = null;
       switch (state)
       {
          case QuizButtonState.Correct:
             result = textureCorrect;
             return result;
          case QuizButtonState.Next:
             result = textureNext;
             return result;
          case QuizButtonState.Evaluate:
             result = textureRestart;
             return result;
          default:
             if (state != QuizButtonState.Waiting)
             {
                if (state == QuizButtonState.Wrong)
                {
                   result = textureWrong;
                }
                return result;
             }
             result = textureWaiting;
             return result;
       }
    }

    /// <summary>
    /// Speaks the clicked answer, records it, which freezes the rows and triggers coloring and the
    /// explanation, and raises the correct or wrong event with a one-element argument array.
    /// </summary>
    protected virtual void DoAnswerClick(int index)
    {
       k.textToSpeech.GetSpeechByType(rawAnswers[index], "WindowQuiz");
       if (index > -1)
       {
          clickedAnswer = index;
          if (Array.IndexOf<int>(correctAnswers, clickedAnswer) > -1)
          {
             kService.events.DoCustomEvent("OnQuizCorrectAnswerClicked", new object[1]);
          }
          else
          {
             kService.events.DoCustomEvent("OnQuizWrongAnswerClicked", new object[1]);
          }
       }
    }

    /// <summary>
    /// Only raises the event; the next question and state change come from its handlers.
    /// </summary>
    protected virtual void DoNextClick()
    {
       kService.events.DoCustomEvent("OnQuizNextClicked", new object[1]);
    }

    /// <summary>
    /// Clears both dictionaries before refilling them, because AddText uses Dictionary.Add and that
    /// throws on an existing key. Each of the eight ids gets an entry.
    /// </summary>
    protected virtual void GetWindowTexts()
    {
       texts.Clear();
       rawTexts.Clear();
       AddText("evaluation");
       AddText("evaluation_1");
       AddText("evaluation_2");
       AddText("evaluation_3");
       AddText("evaluation_4");
       AddText("evaluation_5");
       AddText("evaluation_6");
       AddText("restartButton");
    }

    /// <summary>
    /// On success the raw text goes to rawTexts and the possibly converted text to texts. A missing
    /// key or a failed read puts the triple-dots placeholder in both.
    /// </summary>
    protected virtual void AddText(string id)
    {
       if (!kUtils.StringEmpty(id))
       {
          if (kJson.JsonContainsKey(kData.language.service, RuntimeServices.op_Addition("windows/evaluate/", id)))
          {
             try
             {
                string entryText = kJson.JsonToString(kData.language.service["windows"]["evaluate"][id]);
                rawTexts.Add(id, entryText);
                if (kService.data.IsRightToLeft())
                {
                   entryText = kConverter.TextToRTL(entryText);
                }
                texts.Add(id, entryText);
                return;
             }
             catch (Exception)
             {
                texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
                rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
                return;
             }
          }
          texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
          rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
       }
    }

    protected virtual void SetTextures(Texture2D texture)
    {
       textureEvaluation = texture;
    }

    /// <summary>
    /// A null or empty array gives null. Otherwise the integer Random.Range excludes its upper
    /// bound, so any element can be picked.
    /// </summary>
    protected virtual Texture2D GetRandomTexture(Texture2D[] fromArray)
    {
       Texture2D result = null;
       if (fromArray != null && fromArray.Length > 0)
       {
          result = fromArray[Random.Range(0, fromArray.Length)];
       }
       return result;
    }

    /// <summary>
    /// Rounds up. Example: 2 correct and 1 wrong gives 100/3*2 = 66.67, which becomes 67. With no
    /// answers at all the result is 0. The cap keeps a float rounding result from passing 100.
    /// </summary>
    protected virtual int GetScorePercent(int _scoreCorrect, int _scoreWrong)
    {
       int percent = 0;
       if (_scoreCorrect + _scoreWrong > 0)
       {
          percent = Mathf.CeilToInt(100f / (float)(_scoreCorrect + _scoreWrong) * (float)_scoreCorrect);
       }
       else
       {
          percent = 0;
       }
       if (percent > 100)
       {
          percent = 100;
       }
       return percent;
    }

    /// <summary>
    /// Bands: 100 gives evaluation_6, 80-99 gives _5, 60-79 gives _4, 40-59 gives _3, 20-39 gives
    /// _2, and anything lower gives _1. A failed lookup is logged and the empty string returned.
    /// </summary>
    public virtual string GetEvaluationText(int scorePercent)
    {
       string result = string.Empty;
       try
       {
          if (scorePercent == 100)
          {
             result = texts["evaluation_6"];
          }
          else if (scorePercent >= 80)
          {
             result = texts["evaluation_5"];
          }
          else if (scorePercent >= 60)
          {
             result = texts["evaluation_4"];
          }
          else if (scorePercent >= 40)
          {
             result = texts["evaluation_3"];
          }
          else if (scorePercent >= 20)
          {
             result = texts["evaluation_2"];
          }
          else
          {
             result = texts["evaluation_1"];
          }
       }
       catch (Exception ex)
       {
          Debug.Log(ex.ToString());
       }
       return result;
    }

    /// <summary>
    /// Same bands as GetEvaluationText but read from rawTexts for speech, with no exception
    /// handling around the lookups.
    /// </summary>
    public virtual string GetRawEvaluationText(int scorePercent)
    {
       string result = string.Empty;
       if (scorePercent == 100)
       {
          result = rawTexts["evaluation_6"];
       }
       else if (scorePercent >= 80)
       {
          result = rawTexts["evaluation_5"];
       }
       else if (scorePercent >= 60)
       {
          result = rawTexts["evaluation_4"];
       }
       else if (scorePercent >= 40)
       {
          result = rawTexts["evaluation_3"];
       }
       else if (scorePercent >= 20)
       {
          result = rawTexts["evaluation_2"];
       }
       else
       {
          result = rawTexts["evaluation_1"];
       }
       return result;
    }

    /// <summary>
    /// Returns the state to None before raising the event, so the next draw shows the quiz view
    /// instead of the result screen.
    /// </summary>
    protected virtual void DoRestartClick()
    {
       SetButtonState(QuizButtonState.None);
       kService.events.DoCustomEvent("OnEvaluateRestartClicked", new object[1]);
    }

    /// <summary>
    /// Clearing lastSpeechText lets the same content be spoken again when the window reappears.
    /// </summary>
    public override void Hide()
    {
       base.Hide();
       lastSpeechText = string.Empty;
    }

    public override void Show()
    {
       base.Show();
       lastSpeechText = string.Empty;
    }

    /// <summary>
    /// Also marks texts stale so the title reloads on the next draw, and hides the exercise under
    /// the Quiz lock.
    /// </summary>
    public override void OnDisable()
    {
       lastSpeechText = string.Empty;
       textsUpdated = false;
       base.OnDisable();
       k.control.SetExerciseVisible(false, ExerciseLockType.Quiz);
    }

   /// <summary>
   /// Waits for the end of the frame, then asks the logic object to show the current question
   /// without reshuffling.
   /// </summary>
   public virtual IEnumerator ShowQuestion()
   {
      yield return new WaitForEndOfFrame();
      logicQuizObject.SendMessage("DoShowQuestionWithoutShuffle", SendMessageOptions.DontRequireReceiver);
   }

    /// <summary>
    /// Outside inspector mode a language change restarts the quiz. In inspector mode the current
    /// question is shown again. Once initialized, every cached text is invalidated and the button
    /// textures reload, since their names depend on text direction.
    /// </summary>
    public override void OnLanguageChanged(object[] @params)
    {
       if (!isInspectorWindow)
       {
          DoRestartClick();
       }
       else
       {
          StartCoroutine_Auto(ShowQuestion());
       }
       if (initialized)
       {
          UpdateTexts();
          UpdateQuestion();
          UpdateAnswers();
          UpdateHeight();
          LoadButtonTextures();
       }
    }

    /// <summary>
    /// The texts are not invalidated here. The eye textures are reloaded even before
    /// initialization.
    /// </summary>
    public virtual void OnSkinChanged(object[] @params)
    {
       if (initialized)
       {
          UpdateQuestion();
          UpdateAnswers();
          UpdateHeight();
          LoadButtonTextures();
       }
       eyeEnabledTexture = k.skinManager.LoadTextureFromSkin("GUI Window Icon Eye");
       eyeDisabledTexture = k.skinManager.LoadTextureFromSkin("GUI Window Icon Eye Disabled");
    }

    public override void Main()
    {
    }
}
