/*
 * Fires OnActivate or OnDeactivate according to whether every listed game event is in its required
 * state, by registering one handler per listed name with the blackboard's event table. Initialize
 * subscribes and Reset unsubscribes, each using the names in the list at the moment it runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class EventTarget {

  public delegate void ActivateDelegate();

  public List<OnGameEvent> OnGameEvents = new List<OnGameEvent>();

  public ActivateDelegate OnActivate;

  public ActivateDelegate OnDeactivate;

  public void Initialize()
  {
    foreach (OnGameEvent onGameEvent in OnGameEvents)
    {
      GameBlackboard.Instance.GameEvents.AddEventChangeHandler(onGameEvent.Name, EventHandler);
    }
  }

  public void Reset()
  {
    foreach (OnGameEvent onGameEvent in OnGameEvents)
    {
      GameBlackboard.Instance.GameEvents.RemoveEventChangeHandler(onGameEvent.Name, EventHandler);
    }
  }

  /// <summary>
  /// The changed event's name and state are ignored; every listed event is re-read from the
  /// blackboard, and the first mismatch fires OnDeactivate and stops, so OnActivate fires only when
  /// all match.
  /// </summary>
  public void EventHandler(string name, GameEvents.E_State state)
  {
      foreach (OnGameEvent onGameEvent in OnGameEvents)
      {
          if (GameBlackboard.Instance.GameEvents.GetState(onGameEvent.Name) != onGameEvent.State)
          {
              if (OnDeactivate != null)
                  OnDeactivate();
              return;
          }
      }
      if (OnActivate != null)
          OnActivate();
  }
}
