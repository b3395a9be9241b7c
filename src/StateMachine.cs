/*
 * Keeps one active State on this GameObject, calling Exit on the old state before Enter on the
 * new.
 */
using UnityEngine;

/// <summary>
/// public void ChangeState<T>() where T : State
/// 用來改變State所執行的狀態 使用的時候不要另外掛StateMachine
/// 直接掛上class繼承State即可
/// 不需要取得狀態時使用ChangeState
/// 需要取得狀態時使用GetState
/// </summary>
public class StateMachine : MonoBehaviour {
    protected State _currentState;
    protected bool _inTransition;

    public virtual State CurrentState {
        get {
            return _currentState;
        }
        set {
            Transition(value);
        }
    }

    /// <summary>
    /// Reuses an existing component of type T, so each state type has one instance per GameObject.
    /// </summary>
    public virtual T GetState<T>() where T : State {
        T item = GetComponent<T>();

        if (item == null) {
            item = gameObject.AddComponent<T>();
        }

        return item;
    }

    public virtual void ChangeState<T>() where T : State {
        CurrentState = GetState<T>();
    }

    protected virtual void Transition(State value) {
        // A change requested while Exit or Enter is running is ignored, not queued; assigning null
        // exits the current state and leaves none.
        if (_currentState == value || _inTransition)
            return;

        _inTransition = true;

        if (_currentState != null) {
            _currentState.Exit();
        }

        _currentState = value;

        if (_currentState != null) {
            _currentState.Enter();
        }

        _inTransition = false;
    }
}
