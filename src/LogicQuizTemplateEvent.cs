/*
 * Hooks configurable event lists into the quiz lifecycle of LogicQuiz: each override runs the base
 * behaviour first, then fires TemplateEvent entries by calling StartEvent(null). Per-question
 * events are chosen by the count of hasGivenIds, so the current question uses entry
 * hasGivenIds.Length-1. Common events fire on every answer. The rightEvents and wrongEvents lists
 * fire one entry chosen by the running score, and on exit one evaluate-level entry is chosen by
 * scoreRight.
 */
using UnityEngine;

[System.Serializable]
public class LogicQuizTemplateEvent:LogicQuiz{
	
	[System.NonSerialized]
	public static string version="1.0.1";
	
	public TemplateEvent[] resetEvents=new TemplateEvent[0];
	public LogicQuizTemplateEventQuestionEvent[] questionEvents=new LogicQuizTemplateEventQuestionEvent[0];
	public LogicQuizTemplateEventQuestionEvent commonEvents;
	public TemplateEvent[] rightEvents=new TemplateEvent[0];
	public TemplateEvent[] wrongEvents=new TemplateEvent[0];
	public LogicQuizTemplateEventEvaluateLevelEvent[] evaluateLevelEvents=new LogicQuizTemplateEventEvaluateLevelEvent[0];
	
	public override void DoStartCurrentQuestion(){
		base.DoStartCurrentQuestion();
		// Per-question events fire only when an entry exists for the current question count; with
		// 3 questionEvents and 4 ids given, none fire.
		if(questionEvents.Length>=hasGivenIds.Length){
			 for(int i=0;i<questionEvents[hasGivenIds.Length-1].startEvents.Length;i++)questionEvents[hasGivenIds.Length-1].startEvents[i].StartEvent(null);
		}
	}
	
	public override void DoRight(){
		base.DoRight();
		
		int i;
		if(questionEvents.Length>=hasGivenIds.Length){
			for(i=0;i<questionEvents[hasGivenIds.Length-1].rightEvents.Length;i++)questionEvents[hasGivenIds.Length-1].rightEvents[i].StartEvent(null);
		}
		for(i=0;i<commonEvents.rightEvents.Length;i++)commonEvents.rightEvents[i].StartEvent(null);
		
		// The running score picks one event: after the second right answer (scoreRight 2),
		// rightEvents[1] fires, and scores above the array length fire nothing.
		if(logicControl.scores.scoreRight>0 && logicControl.scores.scoreRight<=rightEvents.Length)rightEvents[Mathf.FloorToInt(logicControl.scores.scoreRight-1)].StartEvent(null);
	}
	
	public override void DoWrong(){
		base.DoWrong();
		
		int i;
		if(questionEvents.Length>=hasGivenIds.Length){
			for(i=0;i<questionEvents[hasGivenIds.Length-1].wrongEvents.Length;i++)questionEvents[hasGivenIds.Length-1].wrongEvents[i].StartEvent(null);
		}
		for(i=0;i<commonEvents.wrongEvents.Length;i++)commonEvents.wrongEvents[i].StartEvent(null);
		if(logicControl.scores.scoreWrong>0 && logicControl.scores.scoreWrong<=wrongEvents.Length)wrongEvents[Mathf.FloorToInt(logicControl.scores.scoreWrong-1)].StartEvent(null);
	}
	
	public override void DoEnterLogic(bool needReset){
		base.DoEnterLogic(needReset);
		// resetEvents fire on every entry, whatever needReset is.
		for(int i=0;i<resetEvents.Length;i++)resetEvents[i].StartEvent(null);
	}
	
	public override void DoExitLogic(bool needReset){
		base.DoExitLogic(needReset); 
		
		int i;
		var j=-1;
		var m=9999;
		// Picks the smallest threshold at or above scoreRight: with levels 3, 6 and 10 and a score
		// of 5, level 6 wins, while a score of 11 matches none and nothing fires. Because the
		// comparison is strict, ties keep the earlier entry, and a threshold of 9999 or more never
		// passes the check against the starting m.
		for(i=0;i<evaluateLevelEvents.Length;i++){
			if(logicControl.scores.scoreRight<=evaluateLevelEvents[i].maximumEvaluateLevel){
				if(evaluateLevelEvents[i].maximumEvaluateLevel<m){
					m=evaluateLevelEvents[i].maximumEvaluateLevel;
					j=i;
				}
			}
		}
		if(j>-1){
			for(i=0;i<evaluateLevelEvents[j].events.Length;i++)evaluateLevelEvents[j].events[i].StartEvent(null);
		}
	}
}
