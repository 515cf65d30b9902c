/*
 * Wraps basket effects as coroutines: OpenPartical picks a BasketryManager effect from the shot
 * state, and Shaking has the Shake component on this object's parent shake the basket.
 */
using UnityEngine;
using System.Collections;

public class BasketryService : SkynetService
{
	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	public IEnumerator OpenPartical(ShootState sst)
	{
		// Normal and bank shots share one effect, a net shot has its own, and any other state
		// opens nothing.
		if (sst == ShootState.NormalShot || sst == ShootState.BankShot)
		{
			GetComponent<BasketryManager>().OpenNormalShot();
		}
		else if (sst == ShootState.Net)
		{
			GetComponent<BasketryManager>().OpenNetShot();
		}
		yield return null;
	}

	public IEnumerator Shaking()
	{
		gameObject.transform.parent.gameObject.GetComponent<Shake>().ShakingBasketry();
		yield return null;
	}
}
