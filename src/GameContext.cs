/*
 * Keeps the current player's and the opponent's role and user data, loading them from the
 * ActiveStore repositories in Awake after a pull. When the store has no roles, they are seeded by
 * reflection over Role's public properties. The opponent's role and user info are built fresh in
 * memory on each call and are not stored. The remaining fields are shared match settings and
 * player objects that other code fills in.
 */
using UnityEngine;
using ActiveStore;
using System.Linq;
using System.Reflection;

public class GameContext : MonoBehaviour
{
    public Role CurrentUserRole;
    public Role CurrentOpponentRole;
    public UserInfo CurrentUserInfo;
    public UserInfo CurrentOpponent;

    public long UserID
    {
        get
        {
            // Throws if userid is not a number; the seeded default "01" parses to 1.
            return long.Parse(CurrentUserInfo.userid);
        }
    }

    public int Countdown;
    public int Game_Countdown;

    public int OppoCupDiff;
    public int SelfCupDiff;

    public long OpID;

    public GameType gameType;

    public GameObject P1, P2;
    public GameObject P3_Solo1, P4_Solo2;
    public GameObject P1_Shoot, P2_Shoot;
    public GameObject PostUp_Solo1, PostUp_Solo2;
    
    public ShootForce shootForce;

    public int MainBlockAbility;
    public int OpponentBlockAbility;

    public int ThisRoundBlock = 0;

    void Awake ()
    {
        ActiveStorer.Pull();

        InitRoleData();
        InitUserInfo();
    }

    public void InitRoleData ()
    {
        // Either test flag wipes the stored roles so that the defaults below are recreated.
        if (TestData.Instance.IsGetAllThings ||
            TestData.Instance.IsGet00Things)
        {
            ASModel<Role>.Repository.Clear();
        }

        int rCount = ASModel<Role>.Repository.Count();

        if (rCount == 0)
        {
            Role RPInit = new Role();
            Role RPInit2 = new Role();

            // Every public property except UID is set by its name. For the first role, hair gets
            // its name plus _03 and every other property gets its name plus _00. For the second
            // role, hair gets 1 and every other property gets 0.
            typeof(Role).GetProperties(BindingFlags.Instance | BindingFlags.Public).
                 Where(x => !x.Name.Equals("UID")).
                 ToList().ForEach(p =>
            {
                if (p.Name == "hair")
                {
                    p.SetValue(RPInit, p.Name + "_03", null);

                    p.SetValue(RPInit2, "1", null);
                }
                else
                {
                    p.SetValue(RPInit, p.Name + "_00", null);
                    p.SetValue(RPInit2, "0", null);
                }
            });

            RPInit.Save();
            RPInit2.Save();
        }

        // The first stored role becomes the user's role; the second seeded role is not read here.
        CurrentUserRole = ASModel<Role>.Repository.First();
        CurrentOpponentRole = new Role();

        typeof(Role).GetProperties(BindingFlags.Instance | BindingFlags.Public).
                Where(x => !x.Name.Equals("UID")).
                ToList().ForEach(p =>
       {
           p.SetValue(CurrentOpponentRole, p.Name + "_00", null);
       });
    }

    public void InitUserInfo ()
    {
        int uCount = ActiveStore.ASModel<UserInfo>.Repository.Count();

        if (uCount == 0)
        {
            UserInfo userinfo = new UserInfo();
            userinfo.userid = "01";
            userinfo.name = "Player";
            userinfo.token = "0";
            userinfo.nation = "Default";
            userinfo.battle_score_top = "0 - 0";
            userinfo.Save();
        }

        CurrentUserInfo = ActiveStore.ASModel<UserInfo>.Repository.First();

        CurrentOpponent = new UserInfo();
        CurrentOpponent.userid = "01";
        CurrentOpponent.name = "Ja";
        CurrentOpponent.token = "0";
        CurrentOpponent.nation = "Default";
        CurrentOpponent.battle_score_top = "0 - 0";
    }

    public Role GetCurrentUserRole ()
    {
        // Reseeding runs only when no role is loaded; otherwise the first stored role is reread so
        // that saved changes are picked up.
        if (CurrentUserRole == null)
        {
            InitRoleData();
        }
        else
        {
            CurrentUserRole = ASModel<Role>.Repository.First();
        }


        return CurrentUserRole;
    }

    public void SaveCurrentUserInfo ()
    {
        // Deletes the first stored record before saving the current one, so the store keeps a
        // single UserInfo.
        UserInfo info = ASModel<UserInfo>.Repository.First();
        info.Delete();
        CurrentUserInfo.Save();
    }
}
