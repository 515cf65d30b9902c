/*
 * Drives a player's legacy Animation component through named clips, each action starting a
 * coroutine that cross-fades into a clip and polls it once per frame. Most wait coroutines then
 * cross-fade to a follow-up clip and run an optional continuation. They share two flags:
 * stopWaitForAnimation ends a running loop early, and ignoreAfter suppresses one follow-up clip.
 * Move actions also drive PlayerMoveManager and queue behind one another through the moving flag.
 * Several actions store a callback that a matching trigger method fires once, such as Attack_Shoot
 * with ShootBall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class PlayerAnimManager : MonoBehaviour
{
    /// <summary>
    /// Reapplied every frame by the move, block and fake loops and handed to PlayerMoveManager as
    /// the move speed, so changing it mid-action retimes both the clip and the movement.
    /// </summary>
    public float G_Speed = 1;
    /// <summary>
    /// Read only by the dunk loop: false makes the dunk slow down frame by frame, true restores
    /// speed 1.
    /// </summary>
    private bool normalSpeed = true;

    /// <summary>
    /// ShootBall, DunkBall, StartShotTheBall and StandOnMatchPoint each fire their stored callback
    /// once and clear it; starting a new action before the trigger replaces the unfired callback.
    /// </summary>
    private Action shootCallback;
    private Action dunkCallback;
    private Action blockingCallback;
    private Action shotTheBallCallback;
    private Action matchPointCallback;

    public List<AnimationClip> Clips;

    /// <summary>
    /// Every wait loop checks this each frame, and each wait coroutine clears it when it begins, so
    /// a stop raised before an action starts is discarded by that action.
    /// </summary>
    private bool stopWaitForAnimation;
    /// <summary>
    /// When set, the next wait coroutine to finish skips its follow-up clip; each finishing wait
    /// coroutine clears it whether or not it was used.
    /// </summary>
    private bool ignoreAfter;
    private float stopTime;

    /// <summary>
    /// True while a move coroutine runs; later moves and fakes wait for it to turn false, so moves
    /// play one after another.
    /// </summary>
    public bool moving;

    /// <summary>
    /// Normalized time of the current move clip, refreshed each frame by the move loop and left at
    /// its last value afterwards.
    /// </summary>
    public float movingProgress;

    public bool IsPlaying()
    {
        return animation.isPlaying;
    }

    public bool IsPlaying(string anim_name){
        return animation.IsPlaying (anim_name);
    }

    public void Stop() {
        animation.Stop();
    }

    /// <summary>
    /// Destroys the Animation component and adds a new one, dropping all previous clips and state,
    /// then adds each clip from RoleAnims under its own asset name, which is the name every action
    /// uses to address it.
    /// </summary>
    public void Load()
    {
        //从资源文件中加载
        Clips = (from AnimationClip a in Resources.LoadAll("RoleAnims", typeof(AnimationClip))select a).ToList();
        DestroyImmediate(animation);
        gameObject.AddComponent<Animation>();
        foreach (AnimationClip a in Clips)
        {
            animation.AddClip(a, a.name);
        }
    }

    /// <summary>
    /// Raises the stop flag for one frame, during which running wait loops can see it, then lowers
    /// it and cross-fades to the given clip; it ends with no follow-up clip or continuation.
    /// </summary>
    private IEnumerator waitForAnimationIdle(string name)
    {
        stopWaitForAnimation = true;
        yield return null;
        stopWaitForAnimation = false;
        animation.CrossFade(name);
    }

    public void SpeedUp()
    {
    }

    public void SetSpeedNormal()
    {
        normalSpeed = true;
    }

    public void SetSpeedSlow()
    {
        normalSpeed = false;
    }
    public void SetIgnoreAfter()
    {
        ignoreAfter = true;
    }

    /// <summary>
    /// Only raises the flag: most loops exit on their next frame, but the block loop waits until
    /// 60% of its clip and the move loop also waits for the movement to finish.
    /// </summary>
    public void StopCurrentAnim()
    {
        stopWaitForAnimation = true;
    }
    //target:到达目标点 
    private IEnumerator waitForAnimationMove(string role, string name, string move, string after, Vector3 target, Transform tr, Action continuation = null, float speed = 1, bool positive = false, float moveUp = 0)
    {
        // The first yield defers the start by one frame; the loop then waits until any earlier
        // move clears moving before claiming it.
        yield return null;
        while (moving)
            yield return null;
        moving = true;
        stopWaitForAnimation = false;
        animation[name].speed = speed;
        animation[name].time = moveUp;
        // This assignment overrides the time set from moveUp, so the clip starts at 10%: a
        // 2-second clip starts 0.2 seconds in.
        animation[name].normalizedTime = 0.1f;
        animation.CrossFade(name);
        Vector3 init = tr.localPosition;
        bool move_finish = false;
        // The mover reports completion through this closure, and the speed function returns the
        // current G_Speed whenever it is called.
        Action move_continuation = () =>
        {
            move_finish = true;
        };
        Func<float> move_speed = () =>
        {
            return G_Speed;
        };
        // Runs the body movement toward target alongside the clip; once the loop ends, for any
        // reason, the movement for the same role is stopped.
        PlayerMoveManager.Instance.Play(role, move, target, tr, move_continuation, move_speed, positive, 0);
        while (true)
        {
            animation[name].speed = G_Speed;
            movingProgress = animation[name].normalizedTime;
            if (!animation.IsPlaying(name)) 
                break;
            // A stop request alone does not end a move, because the mover must also have finished;
            // a clip that stops playing ends the loop either way.
            if ((stopWaitForAnimation&&move_finish))
                break;
            yield return null;
        }
        PlayerMoveManager.Instance.Stop(role);
        // Play switches to the follow-up at once rather than cross-fading as the other wait
        // coroutines do.
        if (!ignoreAfter)
            animation.Play(after);
        if (continuation != null)
            continuation();
        moving = false;
        ignoreAfter = false;
    }
    /// <summary>
    /// Cross-fades into name from 10% of the clip, reports normalized progress each frame, and ends
    /// when the clip stops or a stop is requested. It then cross-fades to after unless ignoreAfter
    /// is set, reports 1 so listeners see completion even after an early stop, and runs the
    /// continuation. The speed argument is set once, and G_Speed is not applied. The name must be a
    /// clip added to the component, or the first state access fails.
    /// </summary>
    private IEnumerator waitForAnimation(string name, string after, Action continuation=null,Action<float> progress=null, float speed=1, float moveUp = 0)
    {
        stopWaitForAnimation = false;
        animation[name].speed = speed;
        animation[name].time = moveUp;
        animation[name].normalizedTime = 0.1f;
        animation.CrossFade(name);
        while (true) {
            if (!animation.IsPlaying(name))
                break;
            if (stopWaitForAnimation)
                break;
            if (progress != null)
                progress(animation[name].normalizedTime);
            yield return null;
        }
        if (!ignoreAfter)
            animation.CrossFade(after);
        if (progress != null)
            progress(1);
        if (continuation != null)
            continuation();
        ignoreAfter = false;
    }

    /// <summary>
    /// Starts from moveUp rather than 10% and plays no follow-up clip when it ends. While
    /// normalSpeed is false, each frame lowers the speed by 0.1 down to a floor of 0.05: from 1 it
    /// runs 0.9, 0.8 and so on to 0.1, reaching 0.05 on the tenth frame. Setting normalSpeed back
    /// to true restores 1 on the next frame.
    /// </summary>
    private IEnumerator waitForAnimationDunk(string name, string after, Action continuation = null, Action<float> progress = null, float speed = 1, float moveUp = 0, float begin = 0)
    {
        stopWaitForAnimation = false;
        // Resetting here discards a slow request made before the dunk began; it also means the
        // speed argument lasts only until the first frame sets 1.
        normalSpeed = true;
        animation[name].speed = speed;
        animation[name].time = moveUp;
        animation.CrossFade(name);
        while (true)
        {
            if (!normalSpeed)
            {
                speed -= 0.1f;
                if (speed < 0.05f)
                    speed = 0.05f;
            }
            else {
                speed = 1;
            }
            animation[name].speed = speed;
            if (!animation.IsPlaying(name))
                break;
            if (stopWaitForAnimation)
                break;
            if (progress != null)
                progress(animation[name].normalizedTime);
            yield return null;
        }
        if (progress != null)
            progress(1);
        if (continuation != null)
            continuation();
        ignoreAfter = false;
    }

    /// <summary>
    /// Stop requests are held until the clip passes 60%: a stop raised at 0.4 lets it run on until
    /// normalizedTime exceeds 0.6. G_Speed overrides the speed argument from the first frame.
    /// </summary>
    private IEnumerator waitForAnimationBlock(string name, string after, Action continuation = null, Action<float> progress = null, float speed = 1, float moveUp = 0)
    {
        stopWaitForAnimation = false;
        animation[name].speed = speed;
        animation[name].time = moveUp;
        animation[name].normalizedTime = 0.1f;
        animation.CrossFade(name);
        while (true)
        {
            animation[name].speed = G_Speed;
            if (!animation.IsPlaying(name))
                break;
            if (stopWaitForAnimation)
            {
                if (animation[name].normalizedTime > 0.6f)
                    break;
            }
            if (progress != null)
                progress(animation[name].normalizedTime);
            yield return null;
        }
        if (!ignoreAfter)
            animation.CrossFade(after);
        if (progress != null)
            progress(1);
        if (continuation != null)
            continuation();
        ignoreAfter = false;
    }

    /// <summary>
    /// The stop flag is cleared before waiting for any running move, so a fake started during a
    /// move plays after it, starting from moveUp rather than 10%; a stop raised during that wait is
    /// still seen once the loop starts.
    /// </summary>
    private IEnumerator waitForAnimationFake(string name, string after, Action continuation = null, Action<float> progress = null, float speed = 1, float moveUp = 0)
    {
        stopWaitForAnimation = false;

        while (moving)
            yield return null;

        animation[name].speed = speed;
        animation[name].time = moveUp;
        animation.CrossFade(name);
        while (true)
        {
            animation[name].speed = G_Speed;
            if (!animation.IsPlaying(name))
                break;
            if (stopWaitForAnimation)
                break;
            if (progress != null)
                progress(animation[name].normalizedTime);
            yield return null;
        }
        if (!ignoreAfter)
            animation.CrossFade(after);

        if (progress != null)
            progress(1);
        if (continuation != null)
            continuation();
        ignoreAfter = false;
    }

    /// <summary>
    /// Speed is reapplied from the speed argument each frame, not from G_Speed, and the
    /// continuation runs before the follow-up cross-fade, the reverse of the order used in
    /// waitForAnimation.
    /// </summary>
    private IEnumerator waitForAnimationForShoot(string name, string after, Action continuation, Action<float> progress, Func<bool> blocked, Func<bool> ballShot, float speed, float moveUp)
    {
        stopWaitForAnimation = false;
        animation[name].speed = speed;
        animation[name].time = moveUp;
        animation[name].normalizedTime = 0.1f;
        animation.CrossFade(name);
        while (true) {
            if (!animation.IsPlaying(name) || stopWaitForAnimation)
                break;
            animation[name].speed = speed;
            if (progress != null)
                progress(animation[name].normalizedTime);
            yield return null;
        }
        if (progress != null)
            progress(1);
        if (continuation != null)
            continuation();
        if (!ignoreAfter)
            animation.CrossFade(after);
        ignoreAfter = false;
    }
    #region 持球

    /// <summary>
    /// Stores cb for StartShotTheBall, replacing any unfired callback, and switches to attack_idle.
    /// </summary>
    public Coroutine Attack_Idle(Action cb)
    {
        shotTheBallCallback = cb;
        return StartCoroutine(waitForAnimationIdle("attack_idle"));
    }
    #endregion
    #region 不持球
    public Coroutine Attack_NoBall()
    {
        return StartCoroutine(waitForAnimationIdle("attack_noball"));
    }
    public Coroutine Attack_Blocked()
    {
        return StartCoroutine(waitForAnimation("attack_blocked", "attack_noball"));
    }
    public Coroutine Attack_Stealed()
    {
        return StartCoroutine(waitForAnimation("attack_stealed", "attack_noball"));
    }
    /// <summary>
    /// The callback is not passed to the coroutine; DunkBall fires it instead, at whatever point it
    /// is called.
    /// </summary>
    public Coroutine Attack_Dunk(Action callback)
    {
        dunkCallback = callback;
        return StartCoroutine(waitForAnimationDunk("attack_dunk", "attack_noball", null, null, 1f, 0f,0.67f));
    }
    public Coroutine Attack_Dunk2(Action callback)
    {
        dunkCallback = callback;
        return StartCoroutine(waitForAnimationDunk("attack_dunk2", "attack_noball", null, null, 1f, 0f, 0.67f));
    }
    public Coroutine Attack_Dunk3(Action callback)
    {
        dunkCallback = callback;
        return StartCoroutine(waitForAnimationDunk("attack_dunk3", "attack_noball", null, null, 1f, 0f, 0.67f));
    }
    public Coroutine Attack_Dunk4(Action callback)
    {
        dunkCallback = callback;
        return StartCoroutine(waitForAnimationDunk("attack_dunk4", "attack_noball", null, null, 1f, 0f, 0.67f));
    }
    /// <summary>
    /// The fake waits behind any running move and returns to attack_idle.
    /// </summary>
    public Coroutine Attack_Fake()
    {
        return StartCoroutine(waitForAnimationFake("attack_fake", "attack_idle"));
    }
    public Coroutine Attack_Fake_Front()
    {
        return StartCoroutine(waitForAnimationFake("attack_fake_front", "attack_idle"));
    }
    /// <summary>
    /// Plays attack_left while PlayerMoveManager runs attack_left_move toward target, then switches
    /// to attack_idle; the continuation runs after the movement is stopped.
    /// </summary>
    public Coroutine Attack_Left(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "attack_left", "attack_left_move", "attack_idle", target, tr, continuation, 1, true, 0));
    }
    public Coroutine Attack_Right(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "attack_right", "attack_right_move", "attack_idle", target, tr, continuation, 1, true, 0));
    }
    /// <summary>
    /// Returns null without starting anything when the object is inactive in the hierarchy, because
    /// Unity cannot run coroutines there, so callers must accept a null result. The callback waits
    /// for ShootBall, not for the end of the clip.
    /// </summary>
    public Coroutine Attack_Shoot(Action callback, Func<bool> blocked, Func<bool> shotBall, float moveUp)
    {
        if (!gameObject.activeInHierarchy)
            return null;
        shootCallback = callback;
        return StartCoroutine(waitForAnimationForShoot("attack_shoot", "attack_noball", null, null, blocked, shotBall, 1f, moveUp));
    }
    public Coroutine Attack_Shoot_Front(Action callback, Func<bool> blocked, Func<bool> shotBall, float moveUp)
    {
        if (!gameObject.activeInHierarchy)
            return null;
        shootCallback = callback;
        return StartCoroutine(waitForAnimationForShoot("attack_shoot_front", "attack_noball", null, null, blocked, shotBall, 1f, moveUp));
    }
    #endregion
    #region 防守
    public Coroutine Guard_Idle()
    {
        return StartCoroutine(waitForAnimationIdle("guard_idle"));
    }
    /// <summary>
    /// Ends in guard_idle, and the block cannot be cut short before 60% of its clip.
    /// </summary>
    public Coroutine Guard_Block(Action cb)
    {
        blockingCallback = cb;
        return StartCoroutine(waitForAnimationBlock("guard_block", "guard_idle"));
    }

    public Coroutine Guard_Block2(Action cb)
    {
        blockingCallback = cb;
        return StartCoroutine(waitForAnimationBlock("guard_block2", "guard_idle"));
    }

    public Coroutine Guard_Block3(Action cb)
    {
        blockingCallback = cb;
        return StartCoroutine(waitForAnimationBlock("guard_block3", "guard_idle"));
    }

    /// <summary>
    /// No speed or flag arguments are passed, so the defaults apply: speed 1 and positive false.
    /// </summary>
    public Coroutine Guard_Left(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "guard_left", "guard_right_move", "guard_idle", target, tr, continuation));
    }
    public Coroutine Guard_Right(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "guard_right", "guard_left_move", "guard_idle", target, tr, continuation));
    }
    public Coroutine Guard_Steal()
    {
        return StartCoroutine(waitForAnimation("guard_steal", "guard_idle"));
    }
    public Coroutine Guard_Hited()
    {
        return StartCoroutine(waitForAnimation("guard_hited", "guard_idle"));
    }
    #endregion
    #region 扣篮
    public Coroutine Show_Idle()
    {
        return StartCoroutine(waitForAnimationIdle("show_idle"));
    }

    /// <summary>
    /// Uses the same inactive guard as the shot actions and passes continuation and progress
    /// through to waitForAnimation.
    /// </summary>
    public Coroutine Show_Fail(Action continuation, Action<float> progress)
    {
        if (!gameObject.activeInHierarchy)
            return null;
        return StartCoroutine(waitForAnimation("show_fail", "show_idle",continuation,progress));
    }
    public Coroutine Show_TurnRound()
    {
        return StartCoroutine(waitForAnimation("show_turnround", "show_idle"));
    }
    public Coroutine Show_Win(Action continuation, Action<float> progress)
    {
        return StartCoroutine(waitForAnimation("show_win", "show_idle", continuation, progress));
    }
    #endregion
    #region 背打
    public Coroutine PostUp_BlockedIdle()
    {
        return StartCoroutine(waitForAnimationIdle("postup_blocked_idle"));
    }
    public Coroutine PostUp_Idle()
    {
        return StartCoroutine(waitForAnimationIdle("postup_idle"));
    }
    public Coroutine PostUp_LeftRightHold()
    {
        return StartCoroutine(waitForAnimationIdle("postup_leftright_hold"));
    }
    public Coroutine PostUp_HookIdle()
    {
        return StartCoroutine(waitForAnimationIdle("postup_hook_idle"));
    }
    public Coroutine PostUp_LeftRightFake()
    {
        return StartCoroutine(waitForAnimation("postup_leftright_fake", "postup_leftright_hold",null,null,1,0));
    }
    public Coroutine PostUp_LeftRightFake_Front()
    {
        return StartCoroutine(waitForAnimation("postup_leftright_fake_front", "postup_leftright_hold", null, null, 1, 0));
    }
    /// <summary>
    /// Works like Attack_Shoot but settles into postup_hook_idle; the callback again waits for
    /// ShootBall.
    /// </summary>
    public Coroutine PostUp_Hook(Action callback, Func<bool> blocked, Func<bool> shotBall, float moveUp)
    {
        if (!gameObject.activeInHierarchy)
            return null;
        shootCallback = callback;
        return StartCoroutine(waitForAnimationForShoot("postup_hook", "postup_hook_idle", null, null, blocked, shotBall, 1f, moveUp));
    }
    public Coroutine PostUp_Hook2(Action callback, Func<bool> blocked, Func<bool> shotBall, float moveUp)
    {
        if (!gameObject.activeInHierarchy)
            return null;
        shootCallback = callback;
        return StartCoroutine(waitForAnimationForShoot("postup_hook2", "postup_hook_idle", null, null, blocked, shotBall, 1f, moveUp));
    }
    public Coroutine PostUp_Fake()
    {
        return StartCoroutine(waitForAnimation("postup_fake", "postup_idle"));
    }
    /// <summary>
    /// The forward turns end in postup_leftright_hold, while the reverse turns below return to
    /// postup_idle.
    /// </summary>
    public Coroutine PostUp_TurnLeft(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "postup_turnL", "postup_turnL_move", "postup_leftright_hold", target, tr, continuation, 1, true, 0));

    }
    public Coroutine PostUp_TurnRight(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "postup_turnR", "postup_turnR_move", "postup_leftright_hold", target, tr, continuation, 1, true, 0));
    }
    public Coroutine PostUp_TurnLeftReverse(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "postup_turnL_return", "postup_turnL_return_move", "postup_idle", target, tr, continuation, 1, true, 0));

    }
    public Coroutine PostUp_TurnRightReverse(string role, Action continuation, Vector3 target, Transform tr)
    {
        return StartCoroutine(waitForAnimationMove(role, "postup_turnR_return", "postup_turnR_return_move", "postup_idle", target, tr, continuation, 1, true, 0));
    }
    public Coroutine PostUp_Blocked()
    {
        return StartCoroutine(waitForAnimation("postup_blocked", "postup_blocked_idle"));
    }
    #endregion
    /// <summary>
    /// Fires the callback from the most recent shot or hook action at most once; a call with
    /// nothing stored does nothing.
    /// </summary>
    public void ShootBall(){
        if(shootCallback!=null){
            shootCallback();
            shootCallback=null;
        }
    }

    public void FinishFakeTheBall(){

    }

    public void StartShotTheBall(){
        if(shotTheBallCallback!=null){
            shotTheBallCallback();
            shotTheBallCallback=null;
        }
    }

    /// <summary>
    /// Calling with no argument clears any pending callback.
    /// </summary>
    public void SetOnMatchPoint(Action cb=null){
        matchPointCallback=cb;
    }


    public void StandOnMatchPoint(){
        if(matchPointCallback!=null){
            matchPointCallback ();
            matchPointCallback=null;
        }
    }

    private Action wing;
    /// <summary>
    /// WinShowBall fires this callback once and clears it.
    /// </summary>
    public void WinHandBall(Action cb=null){
        wing = cb;
    }

    public void WinShowBall()
    {
        if (wing != null)
        {
            wing();
            wing = null;
        }
    }

    private Action failg;
    public void FailHandBall(Action cb=null){
        failg=cb;
    }

    /// <summary>
    /// Unlike the other triggers it keeps the callback, so each call fires it again until
    /// FailHandBall replaces or clears it.
    /// </summary>
    public void FailShowBall(){
        if (failg != null)
            failg();
    }

    /// <summary>
    /// Fires the callback from the most recent dunk action once.
    /// </summary>
    public void DunkBall()
    {
        if (dunkCallback != null)
        {
            dunkCallback();
            dunkCallback = null;
        }
    }

    #region Camera
    /// <summary>
    /// Delegates to the CameraManager singleton and does not touch this object's animation.
    /// </summary>
    public void ResetCamera()
    {
        CameraManager.Instance.ResetCameraParent();
    }
    #endregion
}
