/*
 * Sets MenuHandler's state to Transition in the preLoad step.
 */
using UnityEngine;

public class LoadingHandlerNoah : LoadingHandler {

    protected override void preLoad()
    {
        MenuHandler.CurrentState = MenuHandler.State.Transition;
    }
}
