/*
 * Boots the game. When Unity wakes this object, Awake publishes the instance, adds the framework
 * components to the same object and exposes each through a static property, then adds SDKManager.
 * Start registers the update and preload procedures and enters the update one. The statics stay
 * null until Awake has run, so no other code may use them earlier.
 */
using StarForce;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// 游戏入口：Unity 调用它的 Awake 和 Start，由它创建框架组件并启动流程。
/// </summary>
public class GameEntry : MonoBehaviour
{
    public static GameEntry Instance { get; private set; }
    public static BaseComponent Base { get; private set; }
    public static EventComponent Event { get; private set; }
    public static ResourceComponent Resource { get; private set; }
    public static WebRequestComponent WebRequest { get; private set; }
    public static ProcedureComponent Procedure { get; private set; }

    private void Awake()
    {
        Instance = this;
        Base = gameObject.AddComponent<BaseComponent>();
        Event = gameObject.AddComponent<EventComponent>();
        Resource = gameObject.AddComponent<ResourceComponent>();
        WebRequest = gameObject.AddComponent<WebRequestComponent>();
        Procedure = gameObject.AddComponent<ProcedureComponent>();
        gameObject.AddComponent<SDKManager>();
    }

    private void Start()
    {
        Procedure.Initialize(new ProcedureUpdateResource(), new ProcedurePreload());
        Procedure.StartProcedure<ProcedureUpdateResource>();
    }
}
