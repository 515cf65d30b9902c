/*
 * Spawns the lottery cards: scene points tagged CardPoints are ordered by the number in their
 * names, cards from an earlier call are destroyed, and four clones of the card prefab are placed
 * on the first four points. Each clone's CardAnim gets the camera, the UI parent and its slot
 * index, plus a disabled ping-pong tween for an idle bob, and every card starts inactive.
 */
using System;
using System.Collections.Generic;
using Locksync;
using UnityEngine;


public class BuildCards : MonoBehaviour
{
    public List<GameObject> cards = new List<GameObject>();
    public List<GameObject> cardsPoints = new List<GameObject>();
    public GameObject CCC;
    public Camera Camera;

    public GameObject Parent;
    private static BuildCards instance;


    public static BuildCards Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }


    public void CreateCardsInstance()
    {
        cardsPoints.Clear();
        GameObject[] allp = GameObject.FindGameObjectsWithTag("CardPoints");
        Parent = GameObject.FindWithTag("ViewPresenter").FindChild("PanelRoot");
        // For each index i the first point whose name contains i+1 is taken, so a point named with
        // 3 lands third; an index with no match is skipped, and the spawning loop below needs at
        // least four matches.
        for (var i = 0; i < allp.Length; i++)
        for (var j = 0; j < allp.Length; j++)
            if (allp[j].name.Contains((i + 1).ToString()))
            {
                cardsPoints.Add(allp[j]);
                break;
            }

        for (var i = 0; i < cards.Count; i++) DestroyImmediate(cards[i]);

        cards.Clear();
        for (var i = 0; i < 4; i++)
        {
            var go = Instantiate(CCC) as GameObject;
            go.transform.position = cardsPoints[i].transform.position;
            go.transform.eulerAngles = cardsPoints[i].transform.eulerAngles;
            go.transform.localScale = cardsPoints[i].transform.localScale;
            go.name = "card";
            go.transform.parent = transform;
            go.GetComponent<CardAnim>().infoCamera = Camera;
            go.GetComponent<CardAnim>().Parent = Parent;
            // order is the slot index that CardAnim later uses to read this card's prize from
            // LotteryLogic.GetItem.
            go.GetComponent<CardAnim>().order = i;

            var p = go.AddComponent<TweenPosition>();
            p.from = go.transform.localPosition;
            p.to = new Vector3(p.from.x, p.from.y + 0.02f, p.from.z);
            p.style = UITweener.Style.PingPong;
            p.enabled = false;
            cards.Add(go);
            go.SetActive(false);
        }
    }
}
