/*
 * Drives DWorld with a fixed-timestep accumulator each frame and offers look-ahead simulation.
 * Simulation saves the world state, steps it while collecting contacts, then restores it. Awake
 * must run before Update, because Start takes physics from DWorld.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using FMath;

public class LockStepManager : MonoBehaviour {

    #region - Properties -

    private const int rate = 10;

    public DWorld physics;

    public static LockStepManager Instance;

    private Fix32 accumulator;
    private Fix32 fixedDelta;
    #endregion

    private void Awake() {
        Instance = this;
        accumulator = Fix32.Zero;
        // A step of 0.01 s gives 100 physics steps per second.
        fixedDelta = 0.01f;
    }

    private void Start() {
        physics = DWorld.Instance;
    }

    private void Update() {
        Fix32 deltaTime = Time.deltaTime;
        // Capping the frame time at 0.25 limits catch-up to 25 steps per frame.
        if (deltaTime > 0.25f) {
            deltaTime = 0.25f;
        }
        accumulator += deltaTime;
        // Example: with an empty accumulator and a deltaTime of 0.035, three steps run and 0.005
        // remains.
        while (accumulator >= fixedDelta) {
            physics.Step(fixedDelta);
            accumulator -= fixedDelta;
        }
        // The leftover fraction of a step, 0.5 in the example above, is published as the
        // interpolation factor.
        DWorld.alpha = (float)(accumulator / fixedDelta);
    }

    /// <summary>
    /// Runs floor(t / fixedDelta) steps inside Save/Restore, so the live state is unchanged
    /// afterwards. It stops after the first step in which finish accepts any contact. The result
    /// includes that step's contacts. If t is below fixedDelta, no step runs and the set is empty.
    /// </summary>
    public HashSet<Manifold> Simulate(Fix32 t, Func<Manifold, bool> finish) {
        DWorld.Save();
        DWorld.IsSimulate = true;

        HashSet<Manifold> result = new HashSet<Manifold>();
        while (t >= fixedDelta) {
            physics.Step(fixedDelta);
            t -= fixedDelta;

            HashSet<Manifold> ms = physics.GetContacts();
            result.UnionWith(ms);
            bool b = false;
            foreach (Manifold m in ms) {
                if (finish(m)) {
                    b = true;
                    break;
                }
            }
            if (b) {
                break;
            }
        }

        DWorld.IsSimulate = false;
        DWorld.Restore();

        return result;
    }

    /// <summary>
    /// Spreads a long look-ahead over frames, one more unit of time per frame. For t = 3, i takes 1
    /// and 2, so simulations of one and then two units run.
    /// </summary>
    IEnumerator simulateBody(Fix32 t, Func<Manifold, bool> finish, Action<HashSet<Manifold>> cbfinish) {
        Fix32 i = 1;
        HashSet<Manifold> ret = new HashSet<Manifold>();
        while (i < t) {
            HashSet<Manifold> hs = Simulate(i, finish);
            ret.UnionWith(hs);
            bool b = false;
            foreach (Manifold m in hs) {
                // The check is repeated on the returned union, so a hit found inside Simulate also
                // ends the coroutine.
                if (finish(m)) {
                    b = true;
                    break;
                }
            }
            if (b) {
                break;
            }
            i += 1;
            yield return null;
        }
        cbfinish(ret);
    }

    /// <summary>
    /// Runs as a coroutine, and cb receives the merged contacts once the loop ends.
    /// </summary>
    public void Simulate(Fix32 t, Func<Manifold, bool> finish, Action<HashSet<Manifold>> cb) {
        StartCoroutine(simulateBody(t, finish, cb));
    }
}
