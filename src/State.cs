/*
 * Base state whose Enter and Exit attach and detach listeners; OnDestroy also detaches, so
 * RemoveListeners may run twice and overrides must tolerate that.
 */
using UnityEngine;

/// <summary>
/// 狀態機的一個State
/// 加上module不應該發生任何動作
/// 需要實作Enter與Exit 來實現狀態行為
/// </summary>
public abstract class State : MonoBehaviour
{
    public virtual void Enter()
    {
        AddListeners();
    }
    
    public virtual void Exit()
    {
        RemoveListeners();
    }

    protected virtual void OnDestroy()
    {
        RemoveListeners();
    }

    protected virtual void AddListeners()
    {

    }

    protected virtual void RemoveListeners()
    {

    }
}
