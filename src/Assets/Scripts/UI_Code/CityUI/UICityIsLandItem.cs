/*
 * Island button: on click it packs its IsLandId and IsLandSeed into an IsLandPod and broadcasts it
 * on the UI channel under "ClickIsLand". On Start it labels itself with the localized name of the
 * level config entry keyed by IsLandId.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    [DefaultExecutionOrder(5400)]
    public class UICityIsLandItem : BaseUIItem
    {
        public int IsLandId;
        public ulong IsLandSeed;
        public Text text;
        private void Awake()
        {
            RigisterBtnEvent(p =>
            {
                IsLandPod _isLandPod = new IsLandPod();
                _isLandPod.IsLandId = IsLandId;
                _isLandPod.IsLandSeed = IsLandSeed;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, 
                    new KeyValuesUpdate("ClickIsLand",_isLandPod ));

            });
        }

        private void Start()
        {
            // IsLandId must be a key of DataCfg_Level and must be set before Start runs.
            Game.C_Localization.BulitText(text, Game.C_CfgData.DataCfg_Level[IsLandId].Name);
            Debug.Log("IsLandId="+IsLandId+ " IsLandSeed="+IsLandSeed);
        }
    }
}
