using UnityEngine;
using UReact;

/// <summary>
/// Game exit.
/// </summary>
public class GameExit : View
{
    /// <summary>
    /// The click.
    /// </summary>
    public ViewAction Click;//取消点击行为

    /// <summary>
    /// The yes image.
    /// </summary>
    public Image YesImage;//是按钮

    /// <summary>
    /// The more game image.
    /// </summary>
    public Image MoreGameImage;//更多游戏

    /// <summary>
    /// The no image.
    /// </summary>
    public Image NoImage;//否按钮

    /// <summary>
    /// The title lable.
    /// </summary>
    public Label TitleLable;//菜单标题

    /// <summary>
    /// Raises the view enabled event.
    /// </summary>
    public override void OnViewEnabled()
    {
        // Re-enable per-show animation on the buttons and title so each opening of the dialog
        // replays them; OnViewDisabled switches them back to run once.
        YesImage.SetRunOnlyOnce(false);
        MoreGameImage.SetRunOnlyOnce(false);
        NoImage.SetRunOnlyOnce(false);
        TitleLable.SetRunOnlyOnce(false);

        // Buttons start 900 screen-scale units down and the title 600 down, so they slide in from
        // below.
        SetValue(() => YesImage.Y, "-900sc");
        SetValue(() => MoreGameImage.Y, "-900sc");
        SetValue(() => NoImage.Y, "-900sc");
        SetValue(() => TitleLable.Y, "-600sc");
    }

    /// <summary>
    /// Raises the view disabled event.
    /// </summary>
    public override void OnViewDisabled()
    {
        // Restore run-once mode while hidden, pairing with OnViewEnabled.
        YesImage.SetRunOnlyOnce(true);
        MoreGameImage.SetRunOnlyOnce(true);
        NoImage.SetRunOnlyOnce(true);
        TitleLable.SetRunOnlyOnce(true);
    }

    /// <summary>
    /// Yes this instance.
    /// </summary>
    public void Yes()
    {
        MusicManager.Instance.ClickButton();
        // Application.Quit is ignored in the editor, so Yes does nothing visible there.
        Application.Quit();
    }

    /// <summary>
    /// Mores the game.
    /// </summary>
    public void MoreGame()
    {
        MusicManager.Instance.ClickButton();
        AndroidJavaManager.MoreGames();
    }

    /// <summary>
    /// No this instance.
    /// </summary>
    public void No()
    {
        MusicManager.Instance.ClickButton();
        // Returns to whatever view the "Change" switcher showed before this dialog.
        ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
    }//back to game
}
