/*
 * On trigger, saves the game state by calling GameState.save with false.
 */
using UnityEngine;

public class CmdSaveGameState : MiCommand
{
    public override void trigger(float _fOffset = 0.0f)
    {
        GameState.save(false);
    }
}
