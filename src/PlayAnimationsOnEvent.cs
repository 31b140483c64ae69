using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu("Interaction/Play Animations On Event")]
public class PlayAnimationsOnEvent : MonoBehaviour 
{
	[System.Serializable]
	public class Actor
	{
		public Transform StartTransform = null;
		public Transform LeaveTransform = null;
		public AnimationClip Animation = null;
		public GameObject AnimatedGameObject = null;
		
		public Actor(GameObject go, AnimationClip animation, Transform startTransform, Transform leaveTransform)
		{
			AnimatedGameObject = go;
			Animation = animation;
			StartTransform = startTransform;
			LeaveTransform = leaveTransform;
		}
	}

	public List<Actor> Actors = new List<Actor>();
	public List<OnGameEvent>			OnGameEvents= new List<OnGameEvent>();
	
	// Use this for initialization
	void Start() 
	{
		foreach ( OnGameEvent evt in OnGameEvents )
		{
			GameBlackboard.Instance.GameEvents.AddEventChangeHandler(evt.Name, EventHandler);
		}
	}
	
	public void EventHandler(string name, GameEvents.E_State state)
	{
		foreach (OnGameEvent e in OnGameEvents)
		{
			// Every listed event must be in its required state. One mismatch cancels the whole
			// run, and an empty list always passes.
			if ( GameBlackboard.Instance.GameEvents.GetState(e.Name) != e.State)
				return;
		}
		
		// A match before the clips end stops the earlier runs' leave moves, so the restart is not cut short.
		StopAllCoroutines();
		foreach(Actor a in Actors)
		{
			// Actors without a start transform or an animated object are skipped.
			if(a.StartTransform && a.AnimatedGameObject)
			{
				a.AnimatedGameObject.transform.position = a.StartTransform.position;
				a.AnimatedGameObject.transform.rotation = a.StartTransform.rotation;
				
				a.AnimatedGameObject.animation.Stop();
				
				// The clip is registered under its own name so Play can find it by that name.
				a.AnimatedGameObject.animation.AddClip(a.Animation, a.Animation.name);
				a.AnimatedGameObject.animation.Play(a.Animation.name);
				// With a 2.5 s clip, the object snaps to LeaveTransform 2.5 s after playback
				// starts. Each matching event change restarts this, after stopping the earlier wait.
				if(a.LeaveTransform)
					StartCoroutine(SetOnTransform(a.Animation.length, a));
			}
		}
	}
	
	IEnumerator SetOnTransform(float delay, Actor a)
	{
		yield return new WaitForSeconds(delay);
		
		a.AnimatedGameObject.transform.position = a.LeaveTransform.position;
		a.AnimatedGameObject.transform.rotation = a.LeaveTransform.rotation;
	}
	
}
