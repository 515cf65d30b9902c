/*
 * Runs the intro window for a career level. SetContent fills the task description from the level's
 * mission, and while the view is enabled LateUpdate pulses the start label's alpha down and up.
 * StartSingleGame asks GameContextService to start the career game, with a robot AI value taken
 * from the level unless its mode is 1.
 */
using System;
using UnityEngine;
using UReact;
using System.Linq;
using Spine;

public class CareerBeginWindow : View
{
    public static CareerBeginWindow Current = null;
    public UReact._string Task_Des;

    /// <summary>
    /// Current alpha of the start label; it is reset to 1 on enable.
    /// </summary>
    float alpha = 1;
    public Label StartLabel;
    public float diff = 0.02f;
    public UReact.ViewAction Click;
    public bool PrepareStart = false;

    public override void Initialize() 
    {
        base.Initialize();
        CareerBeginWindow.Current = this;
    }
    public override void OnViewEnabled() 
    {
        base.OnViewEnabled();
        alpha = 1;
        PrepareStart = true;
    }
    public override void OnViewDisabled() 
    {
        base.OnViewDisabled();
        PrepareStart = false;
    }
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (PrepareStart)
        {
            if (alpha >= 1)
            {
                // diff flips sign at each bound, so one full fade out and in takes about two
                // seconds. Alpha can pass 0 or 1 by up to one frame's delta before turning.
                diff = -Time.deltaTime;
            }
            else if (alpha <= 0)
            {
                diff = Time.deltaTime;
            }
            alpha += diff;
            StartLabel.GetComponent<UIWidget>().alpha = alpha;
        }
    }

    public void StartSingleGame()
    {
        // Nothing starts while the game's mask is showing.
        if (Game.Current.MaskIsShowing())
            return;
        int robot = 0;
        if (SingleGame.Instance.CurrentLevelId.mode == 1)
        {
            robot = 0;
        }
        else
        {
            // For modes other than 1, the level's robot id is looked up in the Robot table and its
            // ai_info is passed on.
            var t = StaticStore<Robot>.Load().Infos.Where(e => e.id == SingleGame.Instance.CurrentLevelId.robot).First();
            robot = t.ai_info;
        }
        Skynet.From<UIService>().To<GameContextService>(s => s.StartCareer(robot));
    }

    public void SetContent(LevelInfoPart Level)
    {
        var tem = StaticStore<TaskInfo>.Load().Infos.Where(e => e.id == Level.mission).FirstOrDefault().description;
        // The comma-separated mission numbers become the format arguments. For example, "3,5"
        // fills {0} with 3 and {1} with 5.
        var arr = Level.mission_num.Split(',');
        Task_Des.Value = string.Format(tem, arr);
    }
}
