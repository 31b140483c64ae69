using System.Collections.Generic;

/// <summary>
/// Named game events, each with a state. Handlers registered for a name hear every change of its state.
/// </summary>
public class GameEvents
{
	public enum E_State
	{
		False,
		True,
	}

	public delegate void EventChangeHandler(string name, E_State state);

	// Events never set are in this state.
	const E_State DefaultState = E_State.False;

	Dictionary<string, E_State> m_States = new Dictionary<string, E_State>();
	Dictionary<string, EventChangeHandler> m_Handlers = new Dictionary<string, EventChangeHandler>();

	public void AddEventChangeHandler(string name, EventChangeHandler handler)
	{
		EventChangeHandler handlers;
		m_Handlers.TryGetValue(name, out handlers);
		m_Handlers[name] = handlers + handler;
	}

	public void RemoveEventChangeHandler(string name, EventChangeHandler handler)
	{
		EventChangeHandler handlers;
		if (m_Handlers.TryGetValue(name, out handlers))
			m_Handlers[name] = handlers - handler;
	}

	public E_State GetState(string name)
	{
		E_State state;
		return m_States.TryGetValue(name, out state) ? state : DefaultState;
	}

	public void SetState(string name, E_State state)
	{
		if (GetState(name) == state)
			return;

		m_States[name] = state;

		EventChangeHandler handlers;
		if (m_Handlers.TryGetValue(name, out handlers) && handlers != null)
			handlers(name, state);
	}
}
