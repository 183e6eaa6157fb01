/*
 * Shows which heroes are owned and records new purchases. Each index i pairs Filish[i] with
 * Btn_Buy[i], and Tools.TryHeroSaveid(i) returning true counts hero i as owned. The buy methods
 * add the hero's saved form to HeroShop, save, refresh, hide the mask and pop a short message. The
 * mask methods show a cover over the panel, one of them with a five-second timeout. Every refresh
 * also broadcasts "BuyHero" on the HeroShop channel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static WELRINOR.Game;

namespace WELRINOR
{
    public class UIHeroShop : BaseUIForm
    {
        public Transform[] Filish;
        public Transform[] Btn_Buy;
        public Transform Mask;
        public Transform TextPrefab;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
            C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent("btn_Closed", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Back");
                C_UI.CloseUIForms("UIHeroShop");
            });
        }

        private void OnEnable()
        {
            UpDataHeroShop();
        }

        public void BuyHero_01()
        {
            // An owned hero returns early, so it is never added twice and no message appears.
            if (Tools.TryHeroSaveid(0))
            {
                return;
            }
            C_PlayerData.Play.playSaveData.HeroShop.Add(Tools.idToSave(0));
            C_PlayerData.Play.SavePlayData();
            UpDataHeroShop();
            Mask.gameObject.SetActive(false);
            ShowText(273);
        }
        public void BuyHero_04()
        {
            // This buys the hero at index 1, with the same steps as index 0.
            if (Tools.TryHeroSaveid(1))
            {
                return;
            }
            C_PlayerData.Play.playSaveData.HeroShop.Add(Tools.idToSave(1));
            C_PlayerData.Play.SavePlayData();
            UpDataHeroShop();
            Mask.gameObject.SetActive(false);
            ShowText(273);
        }

        public void ShowMask()
        {
            Mask.gameObject.SetActive(true);
        }
        public void RestShowMask()
        {
            Mask.gameObject.SetActive(true);
            // After 5 seconds the coroutine hides the mask, whatever happened in the meantime.
            StartCoroutine(YieldcloseMask(5));
        }
        IEnumerator YieldcloseMask(float time)
        {
            yield return new WaitForSeconds(time);
            Mask.gameObject.SetActive(false);
            yield return null;
        }
        /// <summary>
        /// This path hides the mask and shows message 274 without recording anything.
        /// </summary>
        public void PayFild()
        {
            Mask.gameObject.SetActive(false);
            ShowText(274);
        }

        void ShowText(int id)
        {
            Transform loe = Instantiate(TextPrefab);
            loe.SetParent(transform);
            loe.transform.localScale = Vector3.one;
            C_Localization.BulitText(loe.GetComponent<Text>(), id);
            // Each message object destroys itself after 2 seconds, so repeated calls can show
            // several at once.
            Destroy(loe.gameObject, 2);
        }

        void UpDataHeroShop()
        {
            // The loop runs over Filish, so Btn_Buy needs at least as many entries, and each needs
            // a child named Pire.
            for (int i = 0; i < Filish.Length; i++)
            {
                if (Tools.TryHeroSaveid(i))
                {
                    Filish[i].gameObject.SetActive(true);
                    Btn_Buy[i].GetComponent<Image>().enabled = false;
                    Btn_Buy[i].Find("Pire").gameObject.SetActive(false);
                }
                else
                {
                    Filish[i].gameObject.SetActive(false);
                    Btn_Buy[i].GetComponent<Image>().enabled = true;
                    Btn_Buy[i].Find("Pire").gameObject.SetActive(true);
                }
            }
            // Sent after every refresh, including the one in OnEnable, always with the value 0.
            C_MsgEvent.SendMessage(Enum_EvenKey.HeroShop, new KeyValuesUpdate("BuyHero",0));
        }
    }
}
