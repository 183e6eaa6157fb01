/*
 * Defines the serializable request and reply shapes for the ranking calls that NetworkComponent
 * makes. Each request type wraps its payload in a field named data, so the JSON has a single
 * top-level data object. HttpModule itself holds nothing.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// With Json.NET, which GetRank uses, this serializes as
        /// {"data":{"start":_start,"num":_num}}; public fields are written by default.
        /// </summary>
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
        /// <summary>
        /// Serializes as {"data":{"uid":_uid}}, the query that GetMyRank sends.
        /// </summary>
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
    [System.Serializable]
    public class RankStartNum
    {
        public int start;
        public int num;
    }
    /// <summary>
    /// get_my_rank 的回复
    /// </summary>
    [System.Serializable]
    public class RankIdNumdata
    {
        public int code;
        public RankNum data;
    }
    /// <summary>
    /// get_rank 的回复
    /// </summary>
    [System.Serializable]
    public class GetRankData
    {
        public RankList data;
    }
    [System.Serializable]
    public class RankList
    {
        public List<PlayerRankData> ranks;
    }
    /// <summary>
    /// up_data 的请求
    /// </summary>
    [System.Serializable]
    public class UpRankData
    {
        /// <summary>
        /// RequestPost serializes this wrapper as is, so the POST body is {"data":{...player
        /// fields...}}.
        /// </summary>
        public PlayerRankData data;
    }
    /// <summary>
    /// 排行榜玩家(竞技场对手)
    /// </summary>
    [System.Serializable]
    public class PlayerRankData
    {
        public string uid;
        public string uname;
        public int nation;
        public int score;
        //英雄id
        public int wincount;
        //0 基础卡, 1 类型, 2 宠物, 3 宠物等级, 4-8 天赋
        public int[] cards;
        public int[] treasure;
        //卡组 Dictionary<int, CardData> 的 json, 或 ""
        public string custom;
    }
    #endregion
}
