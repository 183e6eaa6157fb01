/*
 * Sends ranking requests over HTTP and hands the response text back through callbacks. Each public
 * method builds a URL from RankServer, serializes a request object with Json.NET and starts a
 * coroutine on Game.C_Network, so Game.Start must have set that field first. The upload is sent as
 * a POST body, while the two queries are sent as GET requests with the JSON after '?'. Both
 * coroutines pass the body text to respondedCallback on status 200 and call errorCallback
 * otherwise.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using WELRINOR;
using UnityEngine;
using UnityEngine.Networking;

namespace WELRINOR
{
    public class NetworkComponent : Singleton<NetworkComponent>
    {
        /// <summary>
        /// Number of seconds before UnityWebRequest aborts a request.
        /// </summary>
        const int TIME_OUT = 10;
        //排行榜服务器地址 (环境变量 WELRINOR_RANK_SERVER, 默认本机)
        public static string RankServer { get { return Environment.GetEnvironmentVariable("WELRINOR_RANK_SERVER") ?? "http://127.0.0.1:7373"; } }

        #region 排行榜
        //上传玩家排行榜分数数据
        public void RequestPost(UpRankData upRankData, Action<string> respondedCallback, Action<string> errorCallback)
        {
            string url = RankServer + "/rank/up_data/";
            string postParam = JsonConvert.SerializeObject(upRankData);
            // The callbacks run later, when the coroutine finishes, not before this method
            // returns.
            Game.C_Network.StartCoroutine(StartHttpRequestPost(url, postParam, respondedCallback, errorCallback));
        }
        //根据排行名次排行榜数据
        public void GetRank(int RankStart, int RanNum, Action<string> respondedCallback, Action<string> errorCallback)
        {
            string url = RankServer + "/rank/get_rank/";
            string postParam = JsonConvert.SerializeObject(new GetRankNum(RankStart, RanNum));
            Game.C_Network.StartCoroutine(StartHttpRequestGet(url, postParam, respondedCallback, errorCallback));
        }

        //根据玩家ID获取排行榜数据
        public void GetMyRank(string Uid, Action<string> respondedCallback, Action<string> errorCallback)
        {
            string url = RankServer + "/rank/get_my_rank/";
            string postParam = JsonConvert.SerializeObject(new GetIDdata(Uid));
            Game.C_Network.StartCoroutine(StartHttpRequestGet(url, postParam, respondedCallback, errorCallback));
        }
        #endregion
        private IEnumerator StartHttpRequestPost(string url, string jsonParam, Action<string> respondedCallback, Action<string> errorCallback)
        {
            // Put takes a string body and attaches an upload handler; switching the method to POST
            // then sends that same body as a POST.
            using (var request = UnityWebRequest.Put(url, jsonParam))
            {
                request.method = "POST";
                request.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
                request.timeout = TIME_OUT;
                yield return request.SendWebRequest();
                // Any status other than 200, including other 2xx codes, counts as failure. A
                // network error passes request.error; any other failure passes a message with the
                // status code.
                if (request.isNetworkError
                    || request.responseCode != 200)
                {
                    if (errorCallback != null) errorCallback(request.isNetworkError ? request.error : string.Format("Http request error, response code : {0}", request.responseCode));
                }
                else
                {
                    if (respondedCallback != null) respondedCallback(request.downloadHandler.text);
                }
            }
        }
        //Get连接
        private IEnumerator StartHttpRequestGet(string url, string jsonParam, Action<string> respondedCallback, Action<string> errorCallback)
        {
            // The JSON is appended raw after '?', without URL escaping, e.g.
            // url?{"data":{"uid":"..."}}.
            string Gurl = url + "?" + jsonParam;
            using (var request = UnityWebRequest.Get(Gurl))
            {
                request.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
                request.timeout = TIME_OUT;
                yield return request.SendWebRequest();
                if (request.isNetworkError
                    || request.responseCode != 200)
                {
                    if (errorCallback != null) errorCallback(request.isNetworkError ? request.error : string.Format("Http request error, response code : {0}", request.responseCode));
                }
                else
                {
                    if (respondedCallback != null) respondedCallback(request.downloadHandler.text);
                }
            }
        }
    }
}
