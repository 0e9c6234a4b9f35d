/*
 * Supplies the shared rater logic with four session statistics from GameSessionInfo, a check for
 * whether the rating window can open, and the action that opens it.
 */
using MIVEFEN.Rater.Standard;

public class Rater : StandardRaterBase<Rater>
{
    public override void Init()
    {
        Init(
            () => { return GameSessionInfo.sessionNumber; },
            () => { return GameSessionInfo.totalGameCount; },
            () => { return GameSessionInfo.gameBalance; },
            () => { return GameSessionInfo.gamesWonInRow; },
            () => { return CanShowRaterWindow(); },
            () => { ShowRaterWindow(); }
            );
    }

    bool CanShowRaterWindow()
    {
        // A Unity object converts to true only when it exists and has not been destroyed, so this
        // is false while no menu instance is live.
        return MenuControl.instance;
    }

    void ShowRaterWindow()
    {
        MenuControl.instance.raterWindow.Show();
    }
}
