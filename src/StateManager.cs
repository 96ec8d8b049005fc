/*
 * Defines a game-state contract with initialize, update, enter and exit hooks, and a struct
 * grouping one state per phase.
 */
using UnityEngine;

public struct GameStates
{
    public IGameState initial;
    public IGameState actionPhase;
    public IGameState pause;
    public IGameState victory;
    public IGameState defeat;
    public IGameState loading;
}

public interface IGameState
{
    void Initialize(int index);
    void Update();
    void OnEnter();
    void OnExit();
}
