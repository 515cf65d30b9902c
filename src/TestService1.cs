/*
 * Test service that registers under a service name, then runs a coroutine that calls another
 * service's handler twice and logs the returned results.
 */
using UnityEngine;
using System.Collections;
using SimpleLambdaParser;

public class TestService1 : SkynetService {
    private void Awake()
    {
        Skynet.ServiceOf(this, "fuck1");
        call("fuck");
    }

    System.Collections.IEnumerator fuck()
    {
        _.Log("fuck start");
        yield return call("fuck2","fuck",1,2);
 
        _.Log(result[0],result[1]);

        yield return call("fuck2","fuck",2,3);

        _.Log(result[0],result[1]);

        _.Log("fuck end");
    }
}
