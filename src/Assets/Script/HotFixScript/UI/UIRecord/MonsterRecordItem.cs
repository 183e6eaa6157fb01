/*
 * Fills one monster entry of the record screen from the Cfg_Teams row for the given id: its name
 * and description text, one icon per listed treasure, the card icon and a completed marker.
 * Treasure icons are created from a prefab under TreaPlane. Each gets touch-to-show text, and the
 * prefab's own TreaShowItem and count label are disabled.
 */
using static WELRINOR.Game;
using UnityEngine;
using UnityEngine.UI;


namespace WELRINOR
{
    public class MonsterRecordItem : BaseUIItem
    {
        public Image Icon;
        public Text Name;
        public Text Des;
        public Text FilishText;
        public Transform TreaPlane;
        public Transform TreaPrefab;
        public Transform FilishImage;

        public void C_ShowMonsterItem(int id,bool filish)
        {
            Cfg_Teams data = C_CfgData.DataCfg_Teams[id];
            C_Localization.BulitText(Name, data.Name);
            C_Localization.BulitText(Des, data.Des);
            foreach (var item in data.ShowTrea)
            {
                // Zero entries in ShowTrea are skipped and produce no icon.
                if (item == 0)
                {
                    continue;
                }
                Transform treaItem = GameObject.Instantiate(TreaPrefab);
                treaItem.SetParent(TreaPlane);
                treaItem.transform.localScale = Vector3.one;
                // The touch text takes the treasure's name id and description id, in that order.
                treaItem.gameObject.AddComponent<TouchShowItem>().IdText = new int[2] { C_CfgData.DataCfg_Treasure[item].Name, C_CfgData.DataCfg_Treasure[item].Des };
                treaItem.GetComponent<TreaShowItem>().enabled = false;
                UnityHelps.FindTheChild(treaItem.gameObject, "Num").gameObject.SetActive(false);
                int icon = C_CfgData.DataCfg_Treasure[item].Icon;
                // The sprite is read through the SpriteRenderer of a Resources prefab named
                // Treasure_ plus the treasure's icon number.
                treaItem.GetComponent<Image>().sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + icon).GetComponent<SpriteRenderer>().sprite;
            }
            C_Localization.BulitText(FilishText, 218);
            Icon.sprite = Resources.Load<GameObject>("IconSprite/Card_" + data.ShowCard).GetComponent<SpriteRenderer>().sprite;
            if (!filish)
            {
                // Unfinished monsters get the BlackColor material on the card icon; finished ones
                // keep whatever material the icon already has.
                Icon.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            if (filish)
            {
                FilishImage.gameObject.SetActive(true);
            }
            else
            {
                FilishImage.gameObject.SetActive(false);
            }
        }
    }
}
