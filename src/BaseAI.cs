/*
 * Runs a subclass's exec coroutine one step per Next call: the constructor creates the iterator
 * and each Next advances it to its next yield. Helpers look up agents and player stores by role
 * name, and any role other than MainPlayer is treated as facing MainPlayer.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseAI {

    private IEnumerator ie;
    protected string role;
    protected int level;
    protected long playerId;

    public BaseAI(PlayerRole role, int leve, long playerId) {
        this.role = role.ToString();
        this.level = leve;
        this.playerId = playerId;
        // Calling exec here runs none of its body. The iterator body starts on the first Next,
        // after subclass constructors have set their fields.
        ie = exec();
    }

    public void Next() {
        ie.MoveNext();
    }

    protected abstract IEnumerator exec();

    protected OGContext GetOGContext() {
        return MainLoopManager.Instance.GetAgent<OGContext>("OG");
    }

    protected PlayerAgent GetSelf() {
        return MainLoopManager.Instance.GetAgent<PlayerAgent>(role);
    }

    protected PlayerAgent GetOpponent() {
        if (role == "MainPlayer") {
            return MainLoopManager.Instance.GetAgent<PlayerAgent>("RemotePlayer");
        } else {
            return MainLoopManager.Instance.GetAgent<PlayerAgent>("MainPlayer");
        }
    }

    protected PlayerStore GetSelfPlayerStore() {
        return GetOGContext().GetPlayerStore(role);
    }

    protected PlayerStore GetOpponentPlayerStore() {
        if (role == "MainPlayer") {
            return GetOGContext().GetPlayerStore("RemotePlayer");
        } else {
            return GetOGContext().GetPlayerStore("MainPlayer");
        }
    }
}
