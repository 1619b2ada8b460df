/*
 * Runs actions one after another and moves on by at most one action per Update. Update returns
 * true only on a call made after the last action has already finished.
 */
using System.Collections.Generic;

public class ActionQueue
{
	public List<AAction> Actions { get; private set; }

	public int CurrentIndex;

	public ActionQueue()
	{
		Actions = new List<AAction>();
	}

	public bool Update()
	{
		if (CurrentIndex >= Actions.Count)
		{
			return true;
		}
		if (CurrentIndex < Actions.Count && Actions[CurrentIndex].Update())
		{
			CurrentIndex++;
		}
		return false;
	}

	public void AddAction(AAction action)
	{
		Actions.Add(action);
	}
}
