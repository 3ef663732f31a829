/*
 * Uses the particle system's simulation space as the on/off state of a light sword: World means on
 * and Local means off. Awake starts it off.
 */
using UnityEngine;

/// <summary>
/// 光剑开启脚本
/// </summary>
public class LightSwordCon : MonoBehaviour
{
    /// <summary>
    /// 粒子系统
    /// </summary>
    public ParticleSystem ThisParSys;
    /// <summary>
    /// 开启/关闭光剑（Default-关闭）
    /// </summary>
    public bool IsonLight
    {
        set {
            if (value)
            {
                // In world space, particles already emitted stay where they were spawned as the
                // sword moves. In local space they move with the transform.
                ThisParSys.simulationSpace = ParticleSystemSimulationSpace.World;
            }
            else { ThisParSys.simulationSpace = ParticleSystemSimulationSpace.Local; }
        }
        get {
           return ThisParSys.simulationSpace == ParticleSystemSimulationSpace.World;
        }
    }
    public void Awake()
    {
        IsonLight = false;
    }
}
