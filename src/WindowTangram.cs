/*
 * A quiz window for the tangram game. It finds LogicTangram at Awake and lazily loads that game's
 * language XML node for the title. It draws the question and an optional image scaled to the
 * window width, and sizes the window once to fit. The footer mirrors its layout for right-to-left
 * text and shows progress, the correct score and a state button that advances only in the Next
 * state.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Component = UnityEngine.Component;

[Serializable]
public class WindowTangram : WindowQuiz
{
	public Texture2D image;
	private LogicTangram logic;
	/// <summary>
	/// Cached language-XML node, which is null until the first ContentQuiz and again after each
	/// language change.
	/// </summary>
	private XMLNode logicNode;
	
	public WindowTangram()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		this.logic = (LogicTangram)UnityEngine.Object.FindObjectOfType(typeof(LogicTangram));
	}
	
	public virtual void Start()
	{
	}
	
	public override void Reset()
	{
	}
	
	public override void Show()
	{
		base.Show();
	}
	
	public override void SetScores( int _scoreCorrect,  int _scoreWrong,  int _currentQuestion,  int _maxQuestion,  bool showTextures)
	{
		base.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, showTextures);
	}
	
	public override void ClearQuestion()
	{
		base.ClearQuestion();
	}
	
	public override void SetQuestion(String s)
	{
		base.SetQuestion(s);
	}
	
	public virtual void SetImage( Texture2D _image)
	{
		this.image = _image;
	}
	
	/// <summary>
	/// A non-texture first argument gives null, and then no image is drawn.
	/// </summary>
	public virtual void SetImage( object[] @params)
	{
		this.image = @params[0] as Texture2D;
	}
	
	protected override void ContentQuiz( Rect rect,  bool isRTL,  Event @event)
	{
		Rect pictureRect;
		// The node is looked up only when LogicTangram was found, using its child index into the
		// language data.
		if ((this.logicNode == null)
				&& (this.logic != null))
		{
			this.logicNode = kData.language.dataXML.children[this.logic.xmlChildIndex];
		}
		// GetWindowTitle reads logicNode, so it runs after the lookup above.
		if (!(this.textsUpdated))
		{
			this.GetWindowTitle();
			this.textsUpdated = true;
		}
		bool isLatin = kService.data.IsLatin();
		GUIStyle questionStyle = new GUIStyle(((GUIStyle)"Quiz Game Question Label"));
		GUIStyle answerStyle = new GUIStyle(((GUIStyle)"Quiz Game Question Label"));
		GUIStyle buttonSeparatorStyle = new GUIStyle(((GUIStyle)"Quiz Game Button Separator"));
		int top = 0;
		int bottom = 0;
		int space = 10;
		// The right-to-left conversion runs once, wrapping to the current content width.
		if (!(this.questionUpdated)
				&& (isRTL))
		{
			this.question = kConverter.TextToRTL(this.rawQuestion, rect.width, questionStyle);
			this.UpdateHeight();
			this.questionUpdated = true;
		}
		top += questionStyle.margin.top;
		int questionHeight = UnityEngine.Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(this.question), rect.width));
		GUI.Label(new Rect(0, top, rect.width, questionHeight), this.question, questionStyle);
		top += (questionHeight + questionStyle.margin.bottom);
		Rect barRect = new Rect(0, 0, rect.width, 2);
		if (this.image)
		{
			// The height keeps the aspect ratio: a 512×256 image in a 400-wide rect is drawn 200
			// high.
			pictureRect = new Rect(0, top, rect.width, (this.image.height * (rect.width / this.image.width)));
			GUI.DrawTexture(pictureRect, this.image);
			top = UnityEngine.Mathf.FloorToInt((pictureRect.height + top));
		}
		// Computed once, from the header and footer heights, the content padding, the drawn
		// content height and 4 more pixels.
		if (!(this.heightUpdated))
		{
			int contentHeight = UnityEngine.Mathf.FloorToInt(((((this.headerStyle.fixedHeight + this.footerStyle.fixedHeight) +  this.contentStyle.padding.top) + this.contentStyle.padding.bottom) + top + 4));
			this.SetSize(this.width, contentHeight);
			this.heightUpdated = true;
		}
	}
	
	protected override void Footer( Rect rect,  bool isRTL,  Event @event)
	{
		GUIStyle footerCaptionStyle = GUI.skin.GetStyle("Quiz Game Score Label");
		GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz State Button");
		Texture2D texButton = null;
		GUILayout.BeginArea(rect);
		GUILayout.BeginHorizontal(new GUILayoutOption[] {});
		if (isRTL)
		{
			// In right-to-left mode the button comes first and each score shows its label before
			// its icon, which mirrors the other branch.
			texButton = this.GetButtonTexture(this.buttonState);
			if (GUILayout.Button(new GUIContent(texButton), "Quiz State Button", new GUILayoutOption[] {}))
			{
				if ((this.buttonState == QuizButtonState.Next))
				{
					this.DoNextClick();
				}
			}
			GUILayout.Box(String.Empty, "Quiz State Button Separator", new GUILayoutOption[] {});
			GUILayout.BeginVertical(new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			// Shows the question number from 1, so currentQuestion 2 of 10 reads "3/10".
			GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(String.Empty,  (currentQuestion + 1)), "/"),  maxQuestion), footerCaptionStyle, new GUILayoutOption[] {});
			GUILayout.Box(String.Empty, "Quiz Game Score Icon All", new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.Label(RuntimeServices.op_Addition(String.Empty,  this.scoreCorrect), footerCaptionStyle, new GUILayoutOption[] {});
			GUILayout.Box(String.Empty, "Quiz Game Score Icon Correct", new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		}
		else
		{
			GUILayout.BeginVertical(new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.Box(String.Empty, "Quiz Game Score Icon All", new GUILayoutOption[] {});
			GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(String.Empty,  (currentQuestion + 1)), "/"),  maxQuestion), footerCaptionStyle, new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.Box(String.Empty, "Quiz Game Score Icon Correct", new GUILayoutOption[] {});
			GUILayout.Label(RuntimeServices.op_Addition(String.Empty,  this.scoreCorrect), footerCaptionStyle, new GUILayoutOption[] {});
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.Box(String.Empty, "Quiz State Button Separator", new GUILayoutOption[] {});
			texButton = this.GetButtonTexture(this.buttonState);
			if (GUILayout.Button(new GUIContent(texButton), "Quiz State Button", new GUILayoutOption[] {}))
			{
				if ((this.buttonState == QuizButtonState.Next))
				{
					this.DoNextClick();
				}
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// The title stays as dots unless the node has a "cim" attribute. For right-to-left text the
	/// conversion gets a key made of the type name plus the text.
	/// </summary>
	protected override void GetWindowTitle()
	{
		this.title = kConstants.STRING_TRIPLE_DOTS;
		if (this.logicNode.HasAttribute("cim"))
		{
			if (k.data.IsRightToLeft())
			{
				this.title = kConverter.TextToRTL(this.logicNode.attributes["cim"], RuntimeServices.op_Addition(this.GetType().Name, this.logicNode.attributes["cim"]));
			}
			else
			{
				this.title = this.logicNode.attributes["cim"];
			}
		}
	}
	
	public override void OnLanguageChanged(object[] @params)
	{
		base.OnLanguageChanged(@params);
		// Clearing the node makes the next ContentQuiz reload it for the new language.
		this.logicNode = null;
	}
}
