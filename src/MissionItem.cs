/*
 * Shows one mission slot. SetContent fills the slot from MissionData. Claimable and claimed
 * missions show their target in the text; in-progress ones show the current DailyAmount. SetState
 * then shows one of the Receive, Go or Complete widgets. A click plays the button sound and hands
 * the slot to Mission.Current.MissionClick.
 */
using System.Linq;
using UnityEngine;
using UReact;

public class MissionItem : ListItem
{
    public ViewAction Click;
    public _int ID;
    public _string Mission_des;
    public _int coin_reward;
    public _int dp_reward;
    public _string MissionIcon;
    public Image Receive;
    public Image Go;
    public Label Complete;
    public string Goto;
    /// <summary>
    /// Sort key Mission uses to index slots and to decide which to hide.
    /// </summary>
    public int order;
    public void SetContent(MissionData da)
    {
        string Target = string.Empty;
        ID.Value = da.id;

        if (da.CompleteState == "Receive" || da.CompleteState == "Complete")
        {
            // The colour-tagged number goes into the {0} placeholder of the info text.
            string lightcolor = "[496C94]" + da.target.ToString() + "[-]";
            Target = string.Format(da.info, lightcolor);
        }
        else
        {
            // The current count comes from the DailyDate whose id equals the mission id.
            var dd = ActiveStore.ASModel<DailyDate>.Repository.Where(e => e.id == da.id).FirstOrDefault().DailyAmount;

            string lightcolor = "[fe7600]" + dd.ToString() + "[-]";
            Target = string.Format(da.info , lightcolor);
        }
        Mission_des.Value = Target;
        coin_reward.Value = da.coin_reward;
        dp_reward.Value = da.dp_reward;
        Goto = da.Goto;
        SetState(da.CompleteState);

        MissionIcon.Value = da.icon;
    }

    /// <summary>
    /// An unrecognised state leaves the widgets as they were.
    /// </summary>
    public void SetState(string sta)
    {
        if (sta == "Receive")
        {
            Receive.Activate();
            Go.Deactivate();
            Complete.Deactivate();
        }
        else if (sta == "Go")
        {
            Receive.Deactivate();
            Go.Activate();
            Complete.Deactivate();
        }
        else if (sta == "Complete")
        {
            Receive.Deactivate();
            Go.Deactivate();
            Complete.Activate();
        }
    }

    public void MissionClick()
    {
        MusicManager.Instance.ClickButton();
        Mission.Current.MissionClick(this);
    }
}
