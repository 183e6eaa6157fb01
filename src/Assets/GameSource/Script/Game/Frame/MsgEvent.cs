/*
 * Routes messages by channel: listeners register under an Enum_EvenKey, and SendMessage calls them
 * synchronously with a KeyValuesUpdate. Before each add or send, a channel's list drops delegates
 * whose target is a destroyed Unity object, or a compiler-generated closure holding one. Those
 * targets are found by reflection, with the field lists cached per type. A removal counter lets a
 * send in progress skip listeners that earlier handlers removed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace WELRINOR
{
    /// <summary>
    /// 消息频道
    /// </summary>
    public enum Enum_EvenKey
    {
        UI,
        UICard,
        Player,
        Unit,
        Bullet,
        Effect,
        Damage,
        AttText,
        Camera,
        BattleEven,
        BattlePlayerAtt,
        BattleWin,
        GameEnd,
        AutoUesCard,
        DrawCardTime,
        Dialogue,
        TreaShow,
        TouchNotile,
        CardUpDesk,
        CardUpShow,
        HeroStart,
        HeroShop,
        SetTalent,
        MazeEven,
        MazeEvenCall,
        MazeTreasure,
        Rank,
        Achieve,
    }

    /// <summary>
    /// 消息内容：键与值
    /// </summary>
    public class KeyValuesUpdate
    {
        public string Key { get; private set; }
        public object Values { get; private set; }

        public KeyValuesUpdate(string key, object values)
        {
            Key = key;
            Values = values;
        }
    }

    /// <summary>
    /// 消息中心：按频道注册监听，发送消息时立即送达。
    /// 属于已销毁物体的监听（委托的目标，或闭包引用的物体已销毁）在送达时移除。
    /// </summary>
    public class MsgEvent
    {
        public delegate void DelMessageDelivery(KeyValuesUpdate kv);

        private Dictionary<Enum_EvenKey, List<DelMessageDelivery>> _DicMessages = new Dictionary<Enum_EvenKey, List<DelMessageDelivery>>();
        /// <summary>
        /// This count only grows. SendMessage records it and, once the count differs, checks each
        /// remaining handler against the live list.
        /// </summary>
        private int _RemoveCount;
        /// <summary>
        /// The cache is static and shared by all instances. Types that are not compiler-generated
        /// map to an empty array, so their fields are never scanned.
        /// </summary>
        private static Dictionary<Type, FieldInfo[]> _DicClosureFields = new Dictionary<Type, FieldInfo[]>();

        public void AddMsgListener(Enum_EvenKey key, DelMessageDelivery handler)
        {
            List<DelMessageDelivery> list;
            if (!_DicMessages.TryGetValue(key, out list))
            {
                list = new List<DelMessageDelivery>();
                _DicMessages.Add(key, list);
            }
            list.RemoveAll(IsDead);
            //同一个委托（同一目标的同一方法）只登记一次
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public void RemoveMsgListener(Enum_EvenKey key, DelMessageDelivery handler)
        {
            List<DelMessageDelivery> list;
            // The count rises only when the handler was actually present, so removing an unknown
            // handler does not force membership checks.
            if (_DicMessages.TryGetValue(key, out list) && list.Remove(handler))
            {
                _RemoveCount++;
            }
        }

        public void SendMessage(Enum_EvenKey key, KeyValuesUpdate kv)
        {
            List<DelMessageDelivery> list;
            if (!_DicMessages.TryGetValue(key, out list))
            {
                return;
            }
            list.RemoveAll(IsDead);
            //送达中新加的监听不收本条消息，送达中移除的监听不再收到
            int removeCount = _RemoveCount;
            // Looping over a copy lets handlers add or remove listeners without breaking the loop.
            // Example: if A removes B while handling, the counter changes, B is gone from the list
            // and is skipped.
            foreach (DelMessageDelivery handler in list.ToArray())
            {
                if (removeCount == _RemoveCount || list.Contains(handler))
                {
                    handler(kv);
                }
            }
        }

        private static bool IsDead(DelMessageDelivery handler)
        {
            // A static method has a null Target and is never treated as dead.
            return IsDestroyed(handler.Target, 0);
        }

        /// <summary>
        /// 目标是已销毁的 UnityEngine.Object，或编译器生成的闭包引用了已销毁的物体
        /// </summary>
        private static bool IsDestroyed(object target, int depth)
        {
            if (target == null)
            {
                return false;
            }
            UnityEngine.Object obj = target as UnityEngine.Object;
            if (!ReferenceEquals(obj, null))
            {
                // Unity's overloaded == reports a destroyed object as null even though the
                // reference is not null, which the ReferenceEquals test above tells apart.
                return obj == null;
            }
            // This caps recursion through nested closures: fields are scanned at depths 0..4, and
            // anything deeper counts as alive.
            if (depth > 4)
            {
                return false;
            }
            Type type = target.GetType();
            FieldInfo[] fields;
            if (!_DicClosureFields.TryGetValue(type, out fields))
            {
                fields = type.IsDefined(typeof(CompilerGeneratedAttribute), false)
                    ? type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    : new FieldInfo[0];
                _DicClosureFields.Add(type, fields);
            }
            foreach (FieldInfo field in fields)
            {
                // Fields of value types are not followed. Reference fields are checked
                // recursively, and the first destroyed one found makes the handler dead.
                if (!field.FieldType.IsValueType && IsDestroyed(field.GetValue(target), depth + 1))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
