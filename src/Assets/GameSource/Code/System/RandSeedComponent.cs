/*
 * Holds one seed and produces a repeatable random sequence from it with a linear congruential
 * step. Every seeded helper advances the same m_Seed, so the order of calls decides the values,
 * and setting Seed to an earlier value replays the sequence. The helpers map the 0-to-1 value to
 * an integer range, an element, a weighted index or a shuffled copy. RandomNoSeedList uses
 * UnityEngine.Random instead and leaves the seed unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class RandSeedComponent
    {
        private ulong m_Seed;
        public ulong Seed
        {
            get
            {
                return this.m_Seed;
            }
            set
            {
                this.m_Seed = value;
            }
        }

        public void iniSeed()
        {
            DateTime now_time = System.DateTime.Now;
            // Seeds from the current local time in file-time ticks, then advances once and
            // discards that value.
            m_Seed = (ulong)now_time.ToFileTime();
            RandUesSeed();
        }
        public float RandUesSeed()
        {
            //[0，1].
            ulong A = 6630233034644010157;
            ulong B = 536843;
            ulong M = 986783913702534239;
            // A*m_Seed is computed in ulong, so in the default unchecked context it wraps modulo
            // 2^64 before % M. The new seed is always below M, which gives a result from 0 up to
            // about 1.
            m_Seed = (A * m_Seed + B) % M;
            float result = (float)m_Seed / M;
            return result;
        }
        public ulong UesSeed()
        {
            ulong A = 6630233034644010157;
            ulong B = 536843;
            ulong M = 986783913702534239;
            m_Seed = (A * m_Seed + B) % M;
            return m_Seed;
        }
        public int RandUesSeed(int min, int max)
        {
            float result = RandUesSeed();
            // Scales the fraction into the range: min 2, max 5 and fraction 0.5 give 2 + (int)1.5
            // = 3.
            return min + (int)(result * (max - min));
        }
        public T RandUesSeedArray<T>(T[] array)
        {
            float rand = RandUesSeed();
            // Truncates to an index: fraction 0.7 over 4 elements gives index 2.
            rand = (int)(rand * array.Length);
            return array[(int)rand];
        }
        public T RandUesSeedList<T>(List<T> list)
        {
            float rand = RandUesSeed();
            rand = (int)(rand * list.Count);
            return list[(int)rand];
        }
        public int RandUesSeedList<T>(List<int> weight, List<T> list)
        {
            float rand = RandUesSeed();
            int NumWeight = 0;
            for (int i = 0; i < weight.Count; i++)
            {
                NumWeight += weight[i];
            }
            // Returns an index into weight, not an element. For weights [3,5,2] the total is 10,
            // and fraction 0.45 gives 4; 3 is not above 4, so 4-3=1, then 5 > 1 returns 1. If
            // nothing matches, including when every weight is 0, the result is 0.
            int GetWeight = (int)(NumWeight * rand);
            for (int i = 0; i < weight.Count; i++)
            {
                if (weight[i] > GetWeight)
                {
                    return i;
                }
                else
                {
                    GetWeight -= weight[i];
                }
            }
            return 0;
        }
        public List<T> RandomList<T>(List<T> list)
        {
            List<T> newList = new List<T>(list);
            List<T> resultList = new List<T>();
            while (newList.Count > 0)
            {
                // Picks a random position, moves that element to the result and repeats. Remove
                // takes the first equal element, which for duplicates is an equal value, so the
                // result holds the same items; the input list is not changed.
                int index = newList.Count == 1 ? 0 : RandUesSeed(0, newList.Count);
                T value = newList[index];
                newList.Remove(value);
                resultList.Add(value);
            }
            return resultList;
        }
        public List<int> RandomIniList(int length)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < length; i++)
            {
                list.Add(i);
            }
            list = RandomList(list);
            return list;

        }
        public List<int> RandomNoSeedList(int length)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < length; i++)
            {
                list.Add(i);
            }
            list = RandomNoSeedList(list);
            return list;

        }
        public List<T> RandomNoSeedList<T>(List<T> list)
        {
            List<T> newList = new List<T>(list);
            List<T> resultList = new List<T>();
            while (newList.Count > 0)
            {
                // Same shuffle but with UnityEngine.Random, so m_Seed is left unchanged.
                int index = newList.Count == 1 ? 0 : UnityEngine.Random.Range(0, newList.Count);
                T value = newList[index];
                newList.Remove(value);
                resultList.Add(value);
            }
            return resultList;
        }
    }
}
