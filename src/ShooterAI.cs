/*
 * Scripted opponent that only shoots. Whenever its player is idle, it decides whether this shot
 * should score, picks coordinates to match after checking them with its own agent's Judge, and
 * sends them as an Up command into the current frame. Accuracy comes from a level-based rate
 * adjusted by the score gap, and stronger levels wait fewer steps between attempts.
 */
using UnityEngine;
using System.Collections;

public class ShooterAI : BaseAI {
    float rate;

    public ShooterAI(PlayerRole role, int level, long playerId)
        : base(role, level, playerId) {
        // Level 2 draws from 0.2..0.4. Levels outside 1 to 6 keep rate at 0.
        switch (level) {
            case 1:
                rate = 0f;
                break;
            case 2:
                rate = UnityEngine.Random.Range(0.2f, 0.4f);
                break;
            case 3:
                rate = UnityEngine.Random.Range(0.4f, 0.6f);
                break;
            case 4:
                rate = UnityEngine.Random.Range(0.6f, 0.8f);
                break;
            case 5:
                rate = UnityEngine.Random.Range(0.8f, 1f);
                break;
            case 6:
                rate = 1f;
                break;
        }
    }

    protected override IEnumerator exec() {
        while (true) {
            PlayerStore self = GetSelfPlayerStore();
            // Reads State from the store directly and acts only when it is Idle; otherwise the
            // pass just waits.
            if (self.State == PlayerActionState.Idle) {
                float r = rate;

                // The score gap sets the chance. Rate 0.5 becomes 1.0 when trailing by 5 or more,
                // 0.25 when leading by 5 or more, and 0.6 when the gap is within 4 either way.
                if (GetOpponentPlayerStore().Score - GetSelfPlayerStore().Score > 4) {
                    r = r * 2;
                } else if(GetOpponentPlayerStore().Score - GetSelfPlayerStore().Score < -4) {
                    r = r/2;
                } else {
                    r = rate * 1.2f;
                }
                float v = UnityEngine.Random.value;
                if (v < r) {
                    long x = UnityEngine.Random.Range(-10, 10);
                    long y = UnityEngine.Random.Range(0, 100);
                    if (GetSelf().Judge(x, y) != ShootState.Miss) {
                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(x).AddArg2(y).AddType(CMDType.Up).AddPlayerID(playerId)));
                    } else {
                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(0).AddType(CMDType.Up).AddPlayerID(playerId)));
                    }
                } else {
                    long x = UnityEngine.Random.Range(-500, 500);
                    long y = UnityEngine.Random.Range(-500, 500);
                    if (GetSelf().Judge(x, y) == ShootState.Miss) {
                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(x).AddArg2(y).AddType(CMDType.Up).AddPlayerID(playerId)));
                    } else {
                        Skynet.From<FrameService>().To<FrameService>(s => s.AddCmdToCurrentFrame(new Command().AddArg1(0).AddArg2(-500).AddType(CMDType.Up).AddPlayerID(playerId)));
                    }
                }
            }
            // One pass spans 30 * (1 - rate) + 100 yields plus one more, which is 131 Next calls
            // at rate 0 and 101 at rate 1.
            for (int i = 0; i < 30 * (1 - rate) + 100; i++) {
                yield return 0;
            }
            yield return 0;
        }
    }
}
