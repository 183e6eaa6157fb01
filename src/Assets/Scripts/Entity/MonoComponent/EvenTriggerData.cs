/*
 * Maps an int key to a list of EvenData entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EvenTriggerData : MonoBehaviour
    {
        public Dictionary<int, List<EvenData>> Dic_EvenTrigger = new Dictionary<int, List<EvenData>>();
    }
}
