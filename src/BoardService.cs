/*
 * Drives the BackboardManager on this object. HideRes only stores a result in Call; a later Board
 * call lights the board, hides that result and clears it, while HideR hides at once.
 */
using UnityEngine;
using System.Collections;

public class BoardService : SkynetService
{
	public int Call = -1;

	void Awake()
	{
		Skynet.ServiceOf(this);
	}

	public IEnumerator ShowRes(int res)
	{
		GetComponent<BackboardManager>().ShowRes(res);

		yield return null;
	}

	public IEnumerator HideRes(int res)
	{
		Call = res;
		yield return null;
	}


	//清除  响应
	public IEnumerator Board()
	{
		// A Call of -1 means nothing is pending, e.g. HideRes(3) then Board() lights the board and
		// hides 3 once, and a second Board() does nothing.
		if (Call != -1)
		{
			GetComponent<BackboardManager>().LightBoard();
			GetComponent<BackboardManager>().HideRes(Call);
			Call = -1;
		}
		yield return null;
	}

	public IEnumerator HideR(int res)
	{
		GetComponent<BackboardManager>().HideRes(res);
		yield return null;
	}

	public IEnumerator Init()
	{
		GetComponent<BackboardManager>().Init();
		yield return null;
	}

}
