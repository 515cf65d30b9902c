/*
 * Test service with a handler that logs, yields four times, then logs again.
 */
using UnityEngine;
using System.Collections;
using SimpleLambdaParser;

public class TestService3 : SkynetService {

    private void Awake()
    {
        Skynet.ServiceOf(this, "fuck3");
    }

    IEnumerator fuck()
    {
        _.Log("ff");
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        _.Log("ss");
    }
    
}
