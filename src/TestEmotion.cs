/*
 * Test helper that registers a shared instance and, when T is pressed, sends emotion "0" through
 * GameContextService and logs it.
 */
using UnityEngine;

/// <summary>
/// 测试表情
/// </summary>
public class TestEmotion : MonoBehaviour
{

    private static TestEmotion instance;

    public static TestEmotion Instance
    {
        get { return TestEmotion.instance; }
    }

        void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 测试发送
    /// </summary>
    public void TestSend()
    {

        Skynet.From<FrameService>().To<GameContextService>(s => s.SendEmotion("0"));

        Debug.Log("SendEmotion");
    }
    /// <summary>
    /// 测试接受
    /// </summary>
    public void TestReceive()
    {
        Debug.Log("Fuck Emojy");

    }

    void Update()
    {
        // Checked every frame, so each key press sends one emotion.
        if (Input.GetKeyDown(KeyCode.T))
        {
            TestSend();
        }

    }
}
