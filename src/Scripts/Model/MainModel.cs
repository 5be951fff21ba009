/*
 * Holds the current GameState, starting at GameState.None, and announces changes to it. The
 * gameState setter dispatches EVENT_GAME_STATE_CHANGE only when the value differs, so assigning
 * the same state twice raises one event; Reset leaves the state unchanged.
 */
using UnityEngine;
using Interface.Base;
using pb;


public class MainModel : EventDispatcher, IModel
{
    public const string EVENT_OPEN_VIEW = "eventOpenView";
    public const string EVENT_GAME_STATE_CHANGE = "eventGameStateChange";

    public MainModel()
    {
        
    }

    public void Reset()
    {
        
    }
    #region property
    public int Id
    {
        get { return 4; }
    }

    public GameState gameState
    {
        get { return mGameState; }
        set {
            if(mGameState != value) {
                mGameState = value;
                DispatchEvent(new CustomEvent(EVENT_GAME_STATE_CHANGE));
            }
        }
    }
    #endregion

    public bool isGameState(GameState s)
    {
        return mGameState == s;
    }
    #region private property
    private GameState mGameState = GameState.None;

    #endregion

}
