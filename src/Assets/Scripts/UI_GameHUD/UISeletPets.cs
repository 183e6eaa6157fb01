/*
 * Shows the pets of one hero as cards and drives one action button per pet. A "SetPets" UI message
 * carrying a hero id triggers ShowPetsCard. ShowPetsCard resolves each configured pet to its
 * furthest unlocked upgrade with FindPet and rebuilds the cards. It also stores one mode code per
 * pet, worked out from unlock state and the player's Gold_R, and PetBtnSet turns that code into
 * the button's visibility, label and interactivity. The button handlers read the same petMod and
 * PetDatas lists by index, then either show a floating text or send "UpPet" or "UnLockPet" with
 * the pet id on the HeroStart channel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UISeletPets : BaseUIForm
    {
        /// <summary>
        /// One copy of CardPrefab is instantiated per pet under CardPanel, and every refresh clears
        /// CardPanel's old children first.
        /// </summary>
        public Transform CardPrefab;
        public Transform CardPanel;

        /// <summary>
        /// Mode code per pet, in PetDatas order: 0 hides the button, 1 and 2 are the unlock label
        /// (disabled, enabled), 3 and 4 are the upgrade label (disabled, enabled); rebuilt on every
        /// ShowPetsCard.
        /// </summary>
        List<int> petMod;
        /// <summary>
        /// Pet ids after FindPet resolution, one per entry of the hero's Pets config, so clicks and
        /// cards use the upgraded id rather than the base id.
        /// </summary>
        private List<int> PetDatas;

        /// <summary>
        /// Paired by index with PetDatas and text_pet; they need at least as many entries as the
        /// hero has pets.
        /// </summary>
        public Button[] btn_pet;
        public Text[] text_pet;

        public Transform TextPrefab;
        public Text GolgR_V;

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(gameObject);
            
            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISeletPets");
            });

            // The three pet buttons repeat one rule on indexes 0, 1 and 2: modes 1 and 3 only show
            // text 1113, mode 4 asks for an upgrade, and any other mode asks for an unlock. All of
            // them read petMod and PetDatas, so a "SetPets" refresh must have happened before a
            // click.
            RigisterButtonObjectEvent("Btn_Pet1", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                if (petMod[0]==1 || petMod[0]==3)
                {
                    ShowText(1113);
                    return;
                }

                if (petMod[0]==4)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart,new KeyValuesUpdate("UpPet",PetDatas[0]));
                    return;
                }

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart,new KeyValuesUpdate("UnLockPet",PetDatas[0]));
            });
            
            RigisterButtonObjectEvent("Btn_Pet2", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                if (petMod[1]==1 || petMod[1]==3)
                {
                    ShowText(1113);
                    return;
                }
                
                if (petMod[1]==4)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart,new KeyValuesUpdate("UpPet",PetDatas[1]));
                    return;
                }

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart,new KeyValuesUpdate("UnLockPet",PetDatas[1]));
            });
            
            RigisterButtonObjectEvent("Btn_Pet3", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                if (petMod[2]==1 || petMod[2]==3)
                {
                    ShowText(1113);
                    return;
                }
                
                if (petMod[2]==4)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart,new KeyValuesUpdate("UpPet",PetDatas[2]));
                    return;
                }

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart,new KeyValuesUpdate("UnLockPet",PetDatas[2]));
            });

            // Registered once in Awake; the message value is cast to int and used as the hero id,
            // which rebuilds the whole panel.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
            {
                if (p.Key == "SetPets")
                {
                    ShowPetsCard((int)p.Values);
                }
            });
            
        }
        
        /// <summary>
        /// Floating text: the prefab is parented to this form, its scale is reset to one after
        /// reparenting, it gets the localized text for the id, and it is destroyed after two
        /// seconds, so quick repeated clicks can stack several texts.
        /// </summary>
        private void ShowText(int id)
        {
            Transform texttra = Instantiate(TextPrefab);
            texttra.SetParent(transform);
            texttra.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(texttra.GetComponent<Text>(), id);
            Destroy(texttra.gameObject, 2f);
        }

        private void ShowPetsCard(int HeroId)
        {
            GolgR_V.text = Game.C_PlayerData.Play.playSaveData.Gold_R.ToString();
            // Destroy only takes effect at the end of the frame, so childCount stays fixed during
            // this loop and indexing over it removes every old card.
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }
            
            PetDatas = new List<int>();
            var Pets = Game.C_CfgData.DataCfg_Hero[HeroId].Pets;
            // The hero's configured pets are replaced by the furthest upgrade the save has
            // unlocked, so a hero listing pet 10 can show pet 11 here.
            for (int i = 0; i < Pets.Length; i++)
            {
                int id = FindPet(Pets[i]);
                PetDatas.Add(id);
            }

            petMod = new List<int>();
            for (int i = 0; i < PetDatas.Count; i++)
            {
                
                Transform petCard = Instantiate(CardPrefab);
                petCard.SetParent(CardPanel);
                petCard.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                bool isUnLocked;
                bool LockPet;
                bool hasUpPet;

                int lockCost = 0;
                
                // upId is the next upgrade of the already resolved pet, not of the configured base
                // pet.
                int upId = Game.C_CfgData.DataCfg_Pets[PetDatas[i]].UpId;
                // A pet counts as unlocked when its config has IniLock 0 or the save lists it. An
                // unlocked pet with an upgrade is priced at the upgrade's CostLock, while a locked
                // pet is priced at its own CostLock and is never offered an upgrade.
                if (Game.C_CfgData.DataCfg_Pets[PetDatas[i]].IniLock == 0 ||
                    Game.C_PlayerData.Play.playSaveData.UnLockPets.Contains(PetDatas[i]))
                {
                    isUnLocked = true;
                    LockPet = false;
                    if (upId == 0)
                    {
                        hasUpPet = false;
                    }
                    else
                    {
                        lockCost = Game.C_CfgData.DataCfg_Pets[upId].CostLock;
                        hasUpPet = true;
                    }
                }
                else
                {
                    isUnLocked = false;
                    LockPet = true;
                    hasUpPet = false;
                    lockCost = Game.C_CfgData.DataCfg_Pets[PetDatas[i]].CostLock;
                }
                

                // Example with a cost of 80: an upgradable pet gets 4 at Gold_R 100, 3 at Gold_R
                // 30 and 0 at Gold_R 0, which hides the button. A locked pet gets 2 at Gold_R 80
                // or more and 1 below that, and an unlocked pet without an upgrade gets 0.
                if (hasUpPet)
                {
                    if (Game.C_PlayerData.Play.playSaveData.Gold_R >= lockCost)
                    {
                        petMod.Add(4);
                    }
                    else
                    {
                        if (Game.C_PlayerData.Play.playSaveData.Gold_R > 0)
                        {
                            petMod.Add(3);
                        }
                        else
                        {
                            petMod.Add(0);
                        }
                    }
                }
                else if(LockPet)
                {
                    if (Game.C_PlayerData.Play.playSaveData.Gold_R >= lockCost)
                    {
                        petMod.Add(2);
                    }
                    else
                    {
                        petMod.Add(1);
                    }
                }
                else
                {
                    petMod.Add(0);
                }
                
                PetBtnSet(btn_pet[i], text_pet[i], petMod[i]);
                
                // Only unlocked cards receive a TouchPetsSelet component.
                if (isUnLocked)
                {
                    petCard.gameObject.AddComponent<TouchPetsSelet>();
                }

                petCard.GetComponent<CardItem>().C_ShowPetItem(PetDatas[i],0,LockPet,lockCost);
            }
            
            Debug.Log(PetDatas[0]+"  "+PetDatas[1]+"  "+PetDatas[2]);
            Debug.Log(petMod[0]+"  "+petMod[1]+"  "+petMod[2]);

        }

        /// <summary>
        /// Follows the UpId chain while the next upgrade is in UnLockPets and returns the last pet
        /// reached. Example: pet 10 has UpId 11, which is unlocked, and pet 11 has UpId 12, which
        /// is not, so the result is 11. A pet with UpId 0 returns itself.
        /// </summary>
        private int FindPet(int id)
        {
            int upid = Game.C_CfgData.DataCfg_Pets[id].UpId;
            if (upid == 0)
            {
                return id;
            }

            if (!Game.C_PlayerData.Play.playSaveData.UnLockPets.Contains(upid))
            {
                return id;
            }

            return FindPet(Game.C_CfgData.DataCfg_Pets[id].UpId);

        }

        /// <summary>
        /// Applies a mode code: text 1101 for modes 1 and 2, text 1102 for modes 3 and 4,
        /// interactable only in modes 2 and 4. A value outside 0 to 4 leaves the button unchanged.
        /// </summary>
        private void PetBtnSet(Button btn, Text text, int type)
        {
            switch (type)
            {
                case 0:
                    btn.gameObject.SetActive(false);
                    break;
                    
                case 1:
                    btn.gameObject.SetActive(true);
                    Game.C_Localization.BulitText(text,1101);
                    btn.interactable = false;
                    break;
                
                case 2:
                    btn.gameObject.SetActive(true);
                    Game.C_Localization.BulitText(text,1101);
                    btn.interactable = true;
                    break;
                
                case 3:
                    btn.gameObject.SetActive(true);
                    Game.C_Localization.BulitText(text,1102);
                    btn.interactable = false;
                    break;
                
                case 4:
                    btn.gameObject.SetActive(true);
                    Game.C_Localization.BulitText(text,1102);
                    btn.interactable = true;
                    break;
            }
        }
    }
}
