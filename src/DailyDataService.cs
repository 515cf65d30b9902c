/*
 * Keeps daily task counters in the ActiveStore DailyDate repository, each task bound to a fixed
 * record id. Each coroutine looks up its record, changes DailyAmount and calls Save to store the
 * change. _Login also calls TestData.CreateDailyData when record 1 is missing and then asks the
 * UIService to refresh the daily view.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class DailyDataService : SkynetService {

	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	public IEnumerator _Login()
	{
		DailyDate daily = ActiveStore.ASModel<DailyDate>.Repository.Where(e=>e.id==1).FirstOrDefault();
		if(daily == null)
		{
			TestData.Instance.CreateDailyData();
			// The lookup runs again after CreateDailyData, since the earlier null result no longer
			// reflects the repository.
			daily = ActiveStore.ASModel<DailyDate>.Repository.Where(e=>e.id==1).FirstOrDefault();
		}
		// Login sets the counter to 1 instead of adding to it, so repeated logins leave it at 1.
		daily.DailyAmount = 1;
		daily.Save();
		this.To<UIService>(s=>s.DailyRefresh());
		yield return null;
	}

	public IEnumerator _Win1Shoot()
	{
		List<DailyDate> daily = ActiveStore.ASModel<DailyDate>.Repository.ToList();
		for(int i = 0;i < daily.Count; i++)
		{
			// Record 4 is also counted by _Win1Battle, so it totals wins of both kinds: one shot
			// win and one battle win take it up by 2.
			if(daily[i].id==2 || daily[i].id==4)
			{
				daily[i].DailyAmount ++;
				daily[i].Save();
			}
		}
		yield return null;
	}

	public IEnumerator _Win1Battle()
	{
		List<DailyDate> daily = ActiveStore.ASModel<DailyDate>.Repository.ToList();
		for(int i = 0;i < daily.Count; i++)
		{
			if(daily[i].id==3 || daily[i].id==4)
			{
				daily[i].DailyAmount ++;
				daily[i].Save();
			}
		}
		yield return null;
	}

	public IEnumerator _Win5Game()
	{
		yield return null;
	}

	public IEnumerator _Get50Points(int point)
	{
		DailyDate daily = (from e in ActiveStore.ASModel<DailyDate>.Repository where e.id==5 select e).FirstOrDefault();
		// Adds the points given rather than 1, e.g. calls with 30 and then 25 raise DailyAmount by
		// 55.
		daily.DailyAmount += point;
		daily.Save();
		yield return null;
	}

	public IEnumerator _In5Net()
	{
		DailyDate daily = (from e in ActiveStore.ASModel<DailyDate>.Repository where e.id==6 select e).FirstOrDefault();
		daily.DailyAmount ++;
		daily.Save();
		yield return null;
	}

	public IEnumerator _In5Board()
	{
		DailyDate daily = (from e in ActiveStore.ASModel<DailyDate>.Repository where e.id==7 select e).FirstOrDefault();
		daily.DailyAmount ++;
		daily.Save();
		yield return null;
	}

	public IEnumerator _Block5Times()
	{
		DailyDate daily = (from e in ActiveStore.ASModel<DailyDate>.Repository where e.id==8 select e).FirstOrDefault();
		daily.DailyAmount ++;
		daily.Save();
		yield return null;
	}

	public IEnumerator _Steal5Times()
	{
		DailyDate daily = (from e in ActiveStore.ASModel<DailyDate>.Repository where e.id==9 select e).FirstOrDefault();
		daily.DailyAmount ++;
		daily.Save();
		yield return null;
	}

	public IEnumerator _OpenBag()
	{
		DailyDate daily = (from e in ActiveStore.ASModel<DailyDate>.Repository where e.id==10 select e).FirstOrDefault();
		daily.DailyAmount ++;
		daily.Save();
		// Besides the counter, Mission.Current is marked as completed.
		Mission.Current.SetIHaveCompleted();
		yield return null;
	}
}
