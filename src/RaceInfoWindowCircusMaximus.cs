/*
 * Draws a window with an intro text and a row of three difficulty buttons, all read from one node
 * of the language XML data. Clicking a button copies that difficulty's boost speed into the race
 * logic's speedBoost and marks only that difficulty as chosen. The chosen button is drawn with
 * full text alpha and the others at half alpha. In right-to-left mode the texts go through
 * kConverter.TextToRTL and the buttons are drawn in reverse order. After drawing, the window
 * resizes itself to fit the measured content. Content relies on the logic reference that Awake
 * finds, so Awake must run first.
 */
using System;
using UnityEngine;

[Serializable]
public class RaceInfoWindowCircusMaximus : kWindow
{
  /// <summary>
  /// Used as the buttons' left and right margin; half of it is also spaced above and below the
  /// button row.
  /// </summary>
  public float buttonMargin;
  /// <summary>
  /// Selects which child of the language XML data supplies the title, intro and difficulty texts.
  /// </summary>
  public int xmlChildIndex;
  private RaceLogicCircusMaximus logic;
  private XMLNode node;
  /// <summary>
  /// Scratch color used to change only the alpha of the button text colors.
  /// </summary>
  private Color tempColor = new Color();
  
  public RaceInfoWindowCircusMaximus()
  {
    buttonMargin = 20f;
  }
  
  public override void Awake()
  {
    base.Awake();
    // Looked up once; Content needs a RaceLogicCircusMaximus in the scene when Awake runs.
    logic = (RaceLogicCircusMaximus) UnityEngine.Object.FindObjectOfType(typeof(RaceLogicCircusMaximus));
  }
  
  public override void Update()
  {
    base.Update();
  }
  
  public override void Content(Rect rect , bool isRTL , Event @event )
  {
    int choiceIndex;
    int otherIndex;
    // Read again on every call, so the texts always follow the current language data; nothing is
    // drawn if the node is null.
    node = kData.language.dataXML.children[xmlChildIndex];
    if (node != null)
    {
      string introText = null;
      string easyText = null;
      string mediumText = null;
      string hardText = null;
      // Filled by appending in the fixed order easy, medium, hard, so it ends with three entries,
      // and choiceIndex always indexes this order.
      string[] difficultyLabels = new string[]{};
      if (k.data.IsRightToLeft())
      {
        title = kConverter.TextToRTL(node.attributes["cim"], GetType().Name + node.attributes["cim"]);
        introText = kConverter.TextToRTL(node.attributes["kezdo"], GetType().Name + node.attributes["kezdo"]);
        easyText = kConverter.TextToRTL(node.attributes["difficulty_0"], GetType().Name + node.attributes["difficulty_0"]);
        mediumText = kConverter.TextToRTL(node.attributes["difficulty_1"], GetType().Name + node.attributes["difficulty_1"]);
        hardText = kConverter.TextToRTL(node.attributes["difficulty_2"], GetType().Name + node.attributes["difficulty_2"]);
        difficultyLabels = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), difficultyLabels, new string[]{kConverter.TextToRTL(node.attributes["difficulty_0"], GetType().Name + node.attributes["difficulty_0"])});
        difficultyLabels = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), difficultyLabels, new string[]{kConverter.TextToRTL(node.attributes["difficulty_1"], GetType().Name + node.attributes["difficulty_1"])});
        difficultyLabels = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), difficultyLabels, new string[]{kConverter.TextToRTL(node.attributes["difficulty_2"], GetType().Name + node.attributes["difficulty_2"])});
      }
      else
      {
        title = node.attributes["cim"];
        introText = node.attributes["kezdo"];
        easyText = node.attributes["difficulty_0"];
        mediumText = node.attributes["difficulty_1"];
        hardText = node.attributes["difficulty_2"];
        difficultyLabels = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), difficultyLabels, new string[]{node.attributes["difficulty_0"]});
        difficultyLabels = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), difficultyLabels, new string[]{node.attributes["difficulty_1"]});
        difficultyLabels = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), difficultyLabels, new string[]{node.attributes["difficulty_2"]});
      }
      GUIStyle labelStyle = new GUIStyle("label");
      GUIStyle buttonStyle = new GUIStyle("button");
      labelStyle.alignment = TextAnchor.UpperCenter;
      buttonStyle.margin.left = Mathf.FloorToInt(buttonMargin);
      buttonStyle.margin.right = Mathf.FloorToInt(buttonMargin);
      // Both heights are measured at the full rect width and feed the resize at the end.
      float labelHeight = labelStyle.CalcHeight(new GUIContent(introText), rect.width);
      float buttonHeight = buttonStyle.CalcHeight(new GUIContent(mediumText), rect.width);
      GUILayout.BeginHorizontal();
      GUILayout.Label(introText, labelStyle);
      GUILayout.EndHorizontal();
      GUILayout.Space(buttonMargin * 0.5f);
      GUILayout.BeginHorizontal();
      int index = 0;
      for (; index < difficultyLabels.Length; index++)
      {
        // Reverses the drawing order: with three labels, index 0 draws choiceIndex 2, so hard is
        // leftmost and easy rightmost.
        if (k.data.IsRightToLeft())
          choiceIndex = difficultyLabels.Length - index - 1;
        else
          choiceIndex = index;
        // buttonStyle is shared by all buttons, so both the normal and the hover alpha are set on
        // every pass; otherwise one button's alpha would carry over to the next.
        if (logic.difficulty[choiceIndex])
        {
          tempColor = buttonStyle.normal.textColor;
          tempColor.a = 1f;
          buttonStyle.normal.textColor = tempColor;
          tempColor = buttonStyle.hover.textColor;
          tempColor.a = 1f;
          buttonStyle.hover.textColor = tempColor;
        }
        else
        {
          tempColor = buttonStyle.normal.textColor;
          tempColor.a = 0.5f;
          buttonStyle.normal.textColor = tempColor;
          tempColor = buttonStyle.hover.textColor;
          tempColor.a = 0.5f;
          buttonStyle.hover.textColor = tempColor;
        }
        if (GUILayout.Button(difficultyLabels[choiceIndex], buttonStyle))
        {
          logic.speedBoost = logic.difficultyBoostSpeeds[choiceIndex];
          otherIndex = 0;
          // Clears every flag but the clicked one; logic.difficulty and difficultyBoostSpeeds need
          // at least three entries.
          for (; otherIndex < difficultyLabels.Length; ++otherIndex)
          {
            logic.difficulty[otherIndex] = choiceIndex == otherIndex;
          }
        }
      }
      GUILayout.EndHorizontal();
      GUILayout.Space(buttonMargin * 0.5f);
      float easyWidth = buttonStyle.CalcSize(new GUIContent(easyText)).x;
      float mediumWidth = buttonStyle.CalcSize(new GUIContent(mediumText)).x;
      float hardWidth = buttonStyle.CalcSize(new GUIContent(hardText)).x;
      float totalWidth = easyWidth + mediumWidth + hardWidth;
      // The window is never narrower than the three buttons' natural widths added together.
      rect.width = Mathf.Max(rect.width, totalWidth);
      // Height is button height plus the two half-margin spaces plus intro height plus 10; for
      // example, 30 + 20 + 40 + 10 = 100.
      this.ResizeToContentSize(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(buttonHeight + buttonMargin + labelHeight + 10.0f));
    }
  }
}
