using UnityEngine;

/// <summary>
/// Draws the text game of k.textGame at the bottom of the screen: the question, a button per answer
/// (after the answer, the right ones marked ✓ and a wrong pick ✗) and the next button; after the last
/// question the result "right / count" with a close button.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Games/Text Game Window")]
public class kTextGameWindow : kAsset
{
	public float width = 400f;
	public float lineHeight = 30f;
	public float margin = 10f;

	[System.NonSerialized]
	public bool visible;

	public override void Initialize()
	{
		base.Initialize();
		EndInitialization();
	}

	public virtual void OnGUI()
	{
		kTextGame game = k.textGame;
		if (!visible || !game || !game.playing) return;
		float w = width * kGlobals.skinSize;
		float line = lineHeight * kGlobals.skinSize;
		int rows = game.finished ? 1 : game.answers.Length + 1;
		float h = margin * 2 + line * (rows + 1);
		Rect area = new Rect((Screen.width - w) / 2f, Screen.height - h - margin, w, h);
		GUI.Box(area, string.Empty);
		float y = area.y + margin;
		float x = area.x + margin;
		float inner = w - margin * 2;
		if (game.finished)
		{
			GUI.Label(new Rect(x, y, inner, line), game.scoreRight + " / " + game.questionCount);
			if (GUI.Button(new Rect(x, y + line, inner, line), "X")) game.OnNextClicked();
			return;
		}
		GUI.Label(new Rect(x, y, inner, line), game.question);
		y += line;
		for (int i = 0; i < game.answers.Length; i++)
		{
			string label = game.answers[i];
			if (game.clickedAnswer > -1)
			{
				if (game.IsCorrectAnswer(i)) label = "\u2713 " + label;
				else if (i == game.clickedAnswer) label = "\u2717 " + label;
			}
			if (GUI.Button(new Rect(x, y, inner, line), label) && game.clickedAnswer < 0) game.Answer(i);
			y += line;
		}
		if (game.clickedAnswer > -1 && GUI.Button(new Rect(x, y, inner, line), game.questionNumber + " / " + game.questionCount + "  >>")) game.OnNextClicked();
	}
}
