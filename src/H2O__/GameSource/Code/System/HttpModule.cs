using System;
using UnityEngine;

namespace WELRINOR
{
    public class HttpModule
    {
        public HttpModule()
        {

        }
    }
    #region 排行榜
    [System.Serializable]
    public struct GetRankNum
    {
        public RankStartNum data;
        public GetRankNum(int _start, int _num)
        {
            data = new RankStartNum();
            data.start = _start;
            data.num = _num;
        }
    }

    [System.Serializable]
    public struct GetIDdata
    {
        public RankUid data;
        public GetIDdata(string _uid)
        {
            data = new RankUid();
            data.uid = _uid;
        }
    }

    [System.Serializable]
    public class RankUid
    {
        public string uid;
    }
    [System.Serializable]
    public class RankNum
    {
        public int rank;
    }
    #endregion
}
