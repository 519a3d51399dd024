/*
 * States are kept by int key. SetState only records the next key, and OnThink does the switch.
 */
using UnityEngine;
using System.Collections;

public class State {
	public State() {}

	public virtual void OnEnter() {}
	public virtual void OnExit() {}
	public virtual void OnThink() {}
}

public class StateManager {
	private int currentState = -1;
	private int nextState = -1;

	public Hashtable states = new Hashtable();

	public StateManager() {}

	public void RegisterState(int index, State state) {
		states[index] = state;
	}

	public void ClearStates() {
		states.Clear();
	}

	public void SetState(int state) {
		nextState = state;
	}

	public int GetCurrentState() {
		return currentState;
	}

	/// <summary>
	/// On a switch it runs the old state's OnExit, then the new one's OnEnter, then OnThink in the
	/// same call. -1 means no state, and a key never registered yields null, so the call throws.
	/// </summary>
	public void OnThink() {
		if (currentState != nextState) {
			if (currentState != -1)
				((State) states[currentState]).OnExit();
			if (nextState != -1)
				((State) states[nextState]).OnEnter();

			currentState = nextState;
		}

		if (currentState != -1)
			((State) states[currentState]).OnThink();
	}
}
