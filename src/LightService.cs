/*
 * Switches scene lighting: the Indoor and Beach roots are toggled as a pair, starting indoor from
 * Start, and Attack and Defend each light one pair of lights and darken the other.
 */
using UnityEngine;
using System.Collections;

public class LightService : SkynetService
{
	public GameObject Indoor;
	public GameObject Beach;
	public GameObject attacker1;
	public GameObject attacker2;
	public GameObject defender1;
	public GameObject defender2;
	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	void Start()
	{
		StartCoroutine(ImInDoor());
	}

	public IEnumerator ImInDoor()
	{
		Indoor.SetActive(true);
		Beach.SetActive(false);
		yield return null;
	}

	public IEnumerator IMOutDoor()
	{
		Indoor.SetActive(false);
		Beach.SetActive(true);
		yield return null;
	}

	public IEnumerator Attack()
	{
		// Uses the legacy GameObject.light shortcut to each object's Light component, so all four
		// objects must carry one.
		attacker1.light.enabled=true;
		attacker2.light.enabled=true;
		defender1.light.enabled=false;
		defender2.light.enabled=false;
		yield return null;
	}

	public IEnumerator Defend()
	{
		attacker1.light.enabled=false;
		attacker2.light.enabled=false;
		defender1.light.enabled=true;
		defender2.light.enabled=true;
		yield return null;
	}
}
