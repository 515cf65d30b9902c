/*
 * Plays the SlotPath camera path forward or backward and passes the callback through to it.
 */
using UnityEngine;

public class UIPeopleCameraManager : MonoBehaviour
{
    public CameraPathGroup SlotPath;

    public void PlaySlotPath (System.Action ac)
    {
        SlotPath.Play(ac);
    }

    public void BackwardPlaySlotPath (System.Action ac)
    {
        SlotPath.BackWardPlay(ac);
    }
}
