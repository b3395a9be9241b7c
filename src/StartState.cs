/*
 * Base for start-scene states; on Awake it stores the sibling StartSceneController as owner.
 */
using UnityEngine;

public class StartState : State
{
    protected StartSceneController owner;

	protected virtual void Awake () {
        owner = GetComponent<StartSceneController>();
    }
}
