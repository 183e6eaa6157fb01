/*
 * Turns battle messages into short-lived on-screen feedback: floating damage and heal numbers,
 * attack captions, achievement and talent popups, flying card previews and the victory screen.
 * Every listener is registered once in Awake on Game.C_MsgEvent and chooses its work from the
 * event key and, for some events, from p.Key. World positions go through the battle camera to
 * screen space and then into canvas space with the UI camera, so both tagged cameras and the
 * tagged canvas must exist when Awake runs. Most spawned objects are removed by a timed Destroy
 * that matches their animation length; the achievement, talent and victory objects are not
 * destroyed here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELRINOR
{
    public class UIBattle : BaseUIForm
    {
        private Camera _UICamera;

        private Camera _BattleCamera;

        /// <summary>
        /// Parent for floating numbers, attack captions, and achievement and talent popups.
        /// </summary>
        public Transform _Plane;

        public Transform WinShow;

        public Transform AchievePrefab;

        public Transform TalentPrefab;

        /// <summary>
        /// Cloned once for each floating number or caption; its root needs a Text and a
        /// RectTransform.
        /// </summary>
        public Transform _DamageText;

        /// <summary>
        /// Parent for the short-lived containers made for cards the AI plays.
        /// </summary>
        public Transform _CardShowPlane;

        public Transform Card;

        public Transform CardShow;

        private Canvas _TraCanvas;

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            // FindGameObjectWithTag returns null when no object has the tag, so the GetComponent
            // calls here throw if the scene lacks either camera or the canvas.
            _BattleCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); ;
            _UICamera = GameObject.FindGameObjectWithTag("TagUICamera").GetComponent<Camera>();
            _TraCanvas = GameObject.FindGameObjectWithTag("TagCanvas").GetComponent<Canvas>();
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Damage, (p) =>
            {
                // p.Values must hold a boxed DamageText; any other type makes this unboxing cast
                // throw InvalidCastException.
                var Val = (DamageText)p.Values;
                Transform text = Instantiate(_DamageText);//生成数字预制对象
                text.SetParent(_Plane);
                text.localScale = new Vector3(1, 1, 1);
                // Adding Vector3.up lifts the anchor one world unit above the target's position,
                // so the number appears above its pivot.
                Vector3 pos = _BattleCamera.WorldToScreenPoint(Val.Pos + Vector3.up);
                // If ScreenPointToLocalPointInRectangle returns false, the anchored position stays
                // as it was when the object was instantiated.
                Vector2 screenPos;
                //转换成功后，ui应该挂载的位置
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_TraCanvas.transform as RectTransform, pos, _UICamera, out screenPos))
                {
                    //怪物世界坐标转ugui的二维坐标成功
                    text.GetComponent<RectTransform>().anchoredPosition = screenPos;
                }
                // Type picks the look: 0 gives a yellow number, 1 a green number with its sign
                // flipped, and 2 a light cyan number; any other value keeps the prefab's colour
                // and text.
                if (Val.Type == 0)
                {
                    text.GetComponent<Text>().color = Color.yellow;
                    text.GetComponent<Text>().text = Val.DamageVal.ToString();
                }
                else if(Val.Type==1)
                {
                    text.GetComponent<Text>().color = Color.green;
                    // The sign is flipped, so a DamageVal of -25 displays as "25" and 25 displays
                    // as "-25".
                    text.GetComponent<Text>().text = (-Val.DamageVal).ToString();
                }
                else if(Val.Type==2)
                {
                    text.GetComponent<Text>().color = new Color(0.4f, 1, 1, 1);
                    text.GetComponent<Text>().text = Val.DamageVal.ToString();
                }
                // A crit only enlarges the font; the colour and timing stay the same.
                if(Val.Crt)
                {
                    text.GetComponent<Text>().fontSize = 80;
                }
                // Drifts 0.3 world units upward over 0.3 s, the same span as the Destroy delay
                // below.
                iTween.MoveTo(text.gameObject, new Vector3(text.position.x, text.position.y + 0.3f, text.position.z), 0.3f);//开启一个位移动画
                Hashtable table2 = new Hashtable();
                table2.Add("scale", new Vector3(1, 1, 1));
                table2.Add("time", 0.1f);
                table2.Add("delay", 0.1f);
                table2.Add("easeType", iTween.EaseType.easeOutSine);
                // The two scale tweens make a pop: the first grows the number to 2x in 0.1 s, then
                // table2's 0.1 s delay holds the shrink back to 1x until that growth is done.
                iTween.ScaleTo(text.gameObject, new Vector3(2, 2, 2), 0.1f);
                iTween.ScaleTo(text.gameObject, table2);
                // Destroy at 0.3 s removes the object as the upward move ends; the pop is already
                // over by 0.2 s.
                Destroy(text.gameObject, 0.3f);//几秒后移除对象
            });

            // Attack captions go through the AttText coroutine so that crits can be delayed.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.AttText, (p) => {
                var Val = (DamageText)p.Values;
                // Crits wait 0.4 s before their caption appears; other hits use a zero wait.
                if (Val.Crt)
                {
                    StartCoroutine(AttText(0.4f, Val));
                }
                else
                {
                    StartCoroutine(AttText(0f, Val));
                }
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Achieve, (p) =>
            {
                // p.Values must be a boxed int, which is handed to AchieveShowItem on the new
                // popup as the achievement ID.
                var AchieveID = (int)p.Values;
                Transform achieve = Instantiate(AchievePrefab);
                achieve.SetParent(_Plane);
                achieve.localScale = new Vector3(1, 1, 1);
                achieve.GetComponent<AchieveShowItem>().C_ShowAchieveItem(AchieveID);
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.SetTalent, (p) =>
            {
                // Only the ShowTalent key is handled; this form ignores other SetTalent messages.
                if (p.Key == "ShowTalent")
                {
                    Transform talent = Instantiate(TalentPrefab);
                    talent.SetParent(_Plane);
                    talent.localScale = new Vector3(1, 1, 1);

                    // The prefab needs a child named Name with a Text component, and that text is
                    // filled from localization entry 1107.
                    Text N_Name = UnityHelps.FindTheChild(talent.gameObject, "Name").GetComponent<Text>();
                    Game.C_Localization.BulitText(N_Name, 1107);
                }
            });
            // All three card branches cast p.Values to BattleCardIniData. The keys are tested with
            // separate ifs, but any one key string can match at most one of them.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UICard, new MsgEvent.DelMessageDelivery((p) =>
            {
                if (p.Key == "AIUseCard")
                {
                    var temp = (BattleCardIniData)p.Values;
                    Transform tr = Instantiate(CardShow);
                    tr.SetParent(_CardShowPlane);
                    Transform card = Instantiate(Card);
                    // The card is a child of the temporary container, so destroying the container
                    // after 3 s also removes the card.
                    card.SetParent(tr);
                    card.transform.localScale = Vector3.one;
                    card.GetComponent<CardItem>().C_ShowCardItem(temp, false, true);
                    card.GetComponent<Image>().enabled = false;
                    // Placed 175 units below the container's anchor.
                    card.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-175);
                    Destroy(tr.gameObject, 3);
                }
                if (p.Key == "BackCard")
                {
                    var temp = (BattleCardIniData)p.Values;
                    Transform card = Instantiate(Card);
                    card.SetParent(this.transform);
                    card.transform.localScale = Vector3.one;
                    card.GetComponent<CardItem>().C_ShowCardItem(temp, false, true);
                    card.GetComponent<Image>().enabled = false;
                    // temp.pos is a world position, and the card starts where that point lands in
                    // canvas space.
                    Vector3 pos = _BattleCamera.WorldToScreenPoint(temp.pos);
                    Vector2 screenPos;
                    //转换成功后，ui应该挂载的位置
                    if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_TraCanvas.transform as RectTransform, pos, _UICamera, out screenPos))
                    {
                        //怪物世界坐标转ugui的二维坐标成功
                        card.GetComponent<RectTransform>().anchoredPosition = screenPos;
                    }
                    // Carp 1 sends the card left to (-700, 100) and every other value sends it
                    // right to (700, 100). In both cases the card shrinks to 0.3 scale over 0.3 s,
                    // which matches the Destroy delay.
                    if (temp.Carp == 1)
                    {
                        card.GetComponent<RectTransform>().DOLocalMove(new Vector3(-700, 100, 0), 0.3f);
                        card.GetComponent<RectTransform>().DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f);
                    }
                    else
                    {
                        card.GetComponent<RectTransform>().DOLocalMove(new Vector3(700, 100, 0), 0.3f);
                        card.GetComponent<RectTransform>().DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f);
                    }
                    Destroy(card.gameObject,0.3f);
                }
                if(p.Key=="ShowDeckCard")
                {
                    var temp = (BattleCardIniData)p.Values;
                    Transform card = Instantiate(Card);
                    card.SetParent(this.transform);
                    card.transform.localScale = Vector3.one;
                    card.GetComponent<CardItem>().C_ShowCardItem(temp, false, true);
                    card.GetComponent<Image>().enabled = false;

                    // Carp 1 shows the card on the left at x -600, and any other value shows it on
                    // the right at x 600.
                    if (temp.Carp == 1)
                    {
                        card.GetComponent<RectTransform>().anchoredPosition = new Vector3(-600, 100, 0);
                        // With From(), the card starts turned 90 degrees on Y and rotates back to
                        // its current rotation over 0.5 s, so it flips into view. It then stays
                        // until the 1 s Destroy.
                        card.GetComponent<RectTransform>().DORotate(new Vector3(0, 90, 0), 0.5f).From();
                    }
                    else
                    {
                        card.GetComponent<RectTransform>().anchoredPosition = new Vector3(600, 100, 0);
                        card.GetComponent<RectTransform>().DORotate(new Vector3(0, 90, 0), 0.5f).From();
                    }
                    Destroy(card.gameObject, 1f);
                }
            }));

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.BattleWin, (p) =>
            {
                if (p.Key == "WinShow")
                {
                    Transform win = Instantiate(WinShow);
                    win.SetParent(this.transform);
                    win.transform.localScale = Vector3.one;
                    win.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    // Turns on ImageEffect_BlurBox on the main camera, plays Game_Win, and asks
                    // the UI manager to close the form named UIBattle_UI. The centred victory
                    // panel is kept.
                    GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<ImageEffect_BlurBox>().enabled = true;
                    Game.C_Audio.PlaySound("Game_Win");
                    Game.C_UI.CloseUIForms("UIBattle_UI");
                }
            });
        }

        /// <summary>
        /// Shows one attack caption after a delay of time seconds. Unlike the Damage handler,
        /// temp.Type is used here as a localization text ID and DamageVal as its only argument, and
        /// the colour is always yellow.
        /// </summary>
        IEnumerator AttText(float time, DamageText temp)
        {
            yield return new WaitForSeconds(time);
            Transform text = Instantiate(_DamageText);//生成数字预制对象
            text.SetParent(_Plane);
            text.localScale = new Vector3(1, 1, 1);
            Vector3 pos = _BattleCamera.WorldToScreenPoint(temp.Pos + Vector3.up);
            Vector2 screenPos;
            //转换成功后，ui应该挂载的位置
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_TraCanvas.transform as RectTransform, pos, _UICamera, out screenPos))
            {
                //怪物世界坐标转ugui的二维坐标成功
                text.GetComponent<RectTransform>().anchoredPosition = screenPos;
            }
            text.GetComponent<Text>().color = Color.yellow;
            string[] A = { temp.DamageVal.ToString() };
            Game.C_Localization.BulitText(text.GetComponent<Text>(), temp.Type, A);
            // This caption lasts longer than a damage number: it drifts 0.3 world units up over
            // 0.5 s, and Destroy at 0.5 s removes it as that move ends.
            iTween.MoveTo(text.gameObject, new Vector3(text.position.x, text.position.y + 0.3f, text.position.z), 0.5f);//开启一个位移动画
            Hashtable table2 = new Hashtable();
            table2.Add("scale", new Vector3(1, 1, 1));
            table2.Add("time", 0.5f);
            table2.Add("easeType", iTween.EaseType.easeOutSine);
            // Only a scale-to-1 tween is used here, with no growth to 2x first.
            iTween.ScaleTo(text.gameObject, table2);
            Destroy(text.gameObject, 0.5f);//几秒后移除对象
            yield return null;
        }
    }
}
