namespace WELRINOR
{
    // Game 声明了以下组件字段（C_ObjectPool、C_Fsm、C_Entity、C_Effect），游戏中没有使用

    public class ObjectPool
    {
    }

    /// <summary>
    /// Fsm and Entity have no members; they only give Game's fields a type.
    /// </summary>
    public class Fsm
    {
    }

    public class Entity
    {
    }

    /// <summary>
    /// 特效管理（即 EffectsAE）
    /// </summary>
    public class Effect : EffectsAE
    {
    }
}
