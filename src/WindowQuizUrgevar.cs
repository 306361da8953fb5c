/// <summary>
/// A quiz window that keeps the base content and replaces only the footer with a centred tally of
/// correct and wrong answers, without a state button. Footer opens an area with nested horizontal
/// and vertical groups. Flexible spaces around and between the two counters centre them and
/// separate them with an even gap.
/// </summary>
[System.Serializable()]
public class WindowQuizUrgevar : WindowQuiz
{
	public override void Awake() 
	{
		base.Awake();
	}
	
	protected override void Footer(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event e)
	{
		UnityEngine.GUIStyle scoreStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Score Label");
		UnityEngine.GUIStyle stateButtonStyle = UnityEngine.GUI.skin.GetStyle("Quiz State Button");
		UnityEngine.Texture2D buttonTexture = null;

		// These Begin calls must stay matched with the End calls at the bottom, whichever branch
		// runs.
		UnityEngine.GUILayout.BeginArea(rect);
		UnityEngine.GUILayout.BeginHorizontal();

		// RTL puts each number before its icon and converts the digits with kConverter.TextToRTL.
		// LTR shows each icon followed by the plain number.
		if(isRTL)
		{		
			UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			
			UnityEngine.GUILayout.Label(string.Empty + kConverter.TextToRTL(scoreCorrect + string.Empty), scoreStyle);
			UnityEngine.GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");			
			
			UnityEngine.GUILayout.FlexibleSpace();
			
			UnityEngine.GUILayout.Label(string.Empty + kConverter.TextToRTL(scoreWrong + string.Empty), scoreStyle);
			UnityEngine.GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");

			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndVertical();
		}
		else
		{		
			UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();

			UnityEngine.GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
			UnityEngine.GUILayout.Label(string.Empty + scoreCorrect, scoreStyle);
			
			UnityEngine.GUILayout.FlexibleSpace();
			
			UnityEngine.GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
			UnityEngine.GUILayout.Label(string.Empty + scoreWrong, scoreStyle);
			
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndVertical();
		}
		
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.EndArea();
	}
}
