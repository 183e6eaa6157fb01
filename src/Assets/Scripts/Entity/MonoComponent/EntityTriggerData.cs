/*
 * Holds a trigger's type, counters and maximum, icon, dialogue ids and a flag for showing it. It
 * also keeps filter lists for side, type, class, config id and needed or excluded ids. All lists
 * start empty per instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class EntityTriggerData : MonoBehaviour
    {
        public int TriggerType;
        public int TriggerNum;
        public int TriggerCont;
        public int TriggerNumMax;
        public int TriggerTreaIcon;
        public List<int> TriggerDialogue = new List<int>();
        public bool TriggerTreaShow = true;

        public List<int> Carp_List = new List<int>();
        public List<int> Type_List = new List<int>();
        public List<int> Class_List = new List<int>();
        public List<int> CfgId_List = new List<int>();
        public List<int> Id_Need = new List<int>();
        public List<int> Id_Not = new List<int>();
    }
}
