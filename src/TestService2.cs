/*
 * Test service whose handler waits two yields and builds a response from its incremented
 * arguments. A separate coroutine invokes that response one second later.
 */
using UnityEngine;
using System.Collections;
using SimpleLambdaParser;

public class TestService2 : SkynetService {

    private void Awake()
    {
        Skynet.ServiceOf(this, "fuck2");
    }

    System.Collections.IEnumerator fuck(int i,int j)
    {
        _.Log("fuck2 start");
        yield return null;
        yield return null;
        System.Action res = response(++i, ++j);

        // The handler logs its end before the response runs, because invoking it is delayed.
        StartCoroutine(test(res));
        _.Log("fuck2 end");
    }

    IEnumerator test(System.Action func)
    {
        yield return new WaitForSeconds(1f);
        func.Invoke();
    }
}
