/*
 * Fills UI text components with strings from the language table for the current language, always
 * applying the one font loaded in the constructor. AllBulitText walks a hierarchy and fills every
 * object named Text_<id>. The BulitText and BulitTexts overloads fill one component from one id or
 * a list of ids, optionally with a prefix string from another id. Every lookup goes through
 * GetLanguageTxt, and every path except the plain id-list overload replaces '#' placeholders
 * through bulitText.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class Localization
    {
        /// <summary>
        /// Loaded once in the constructor and assigned to every component this class fills,
        /// replacing the font the component had.
        /// </summary>
        private Font font;
        public void AllBulitText(GameObject goParent, string[] Textdata = null)
        {
            List<Transform> tf = new List<Transform>();
            // Passing true includes inactive descendants, so hidden panels are filled too; the
            // list also contains goParent itself.
            tf.AddRange(goParent.GetComponentsInChildren<Transform>(true));
            foreach (Transform child in tf)
            {
                // Matches names such as Text_12, which gives id 12. The bare name Text is excluded
                // because it has nothing after '_', and a non-numeric suffix such as Text_a makes
                // int.Parse throw.
                if (child.name != "Text" && child.name.Split('_')[0] == "Text")
                {
                    var id = int.Parse(child.name.Split('_')[1]);
                    string txt = GetLanguageTxt(id);
                    if (Textdata != null)
                    {
                        for (int i = 0; i < Textdata.Length; i++)
                        {
                            // Each entry has the form id|arg1|arg2...; with language text "Gain #
                            // gold" and entry "12|5", Text_12 shows "Gain 5 gold". Every entry
                            // whose id matches is applied in turn.
                            var data = Textdata[i].Split('|');
                            if (int.Parse(data[0]) == id)
                            {
                                txt = bulitText(txt, data.Skip(1).ToArray());
                            }
                        }
                    }
                    // Any object that passes the name test must carry a Text component.
                    child.GetComponent<Text>().text = txt;
                    child.GetComponent<Text>().font = font;
                }
            }
        }
        public void BulitText(Text text, int id, string[] TextArg = null, string otherText = "", int FristId = 0)
        {
            string txt = "";
            string Firtxt = "";
            // An id of 0 means no main text, which leaves only the prefix and otherText.
            if (id != 0)
            {
                txt = Game.C_Localization.GetLanguageTxt(id);
                txt = bulitText(txt, TextArg);
            }
            if (FristId > 0)
            {
                Firtxt = Game.C_Localization.GetLanguageTxt(FristId) + " ";
            }
            text.font = font;
            text.text = Firtxt + txt + otherText;
        }
        public void BulitText(ShrinkText text, int id, string[] TextArg = null, string otherText = "", int FristId = 0)
        {
            string txt = "";
            string Firtxt = "";
            // Unlike the Text overload, this one looks up id even when it is 0.
            txt = Game.C_Localization.GetLanguageTxt(id);
            txt = bulitText(txt, TextArg);
            if (FristId > 0)
            {
                Firtxt = Game.C_Localization.GetLanguageTxt(FristId) + " ";
            }
            text.font = font;
            text.text = Firtxt + txt + otherText;
        }

        public void BulitTexts(Text text, int[] id, string[] TextArg = null, int ArgNum = 2, int FristId = 0)
        {
            string txt = "";
            string Firtxt = "";

            for (int i = 0; i < id.Length; i++)
            {
                // TextArg is one flat array cut into ArgNum-sized slices, one per id. For
                // id=[10,0,11] and ArgNum 2, id 10 gets TextArg[0..1] and id 11 gets
                // TextArg[4..5]; the zero id is skipped but still uses up its slice. TextArg must
                // be non-null and hold at least id.Length*ArgNum entries.
                string[] Arg = new string[ArgNum];
                for (int j = 0; j < ArgNum; j++)
                {
                    Arg[j] = TextArg[i * ArgNum + j];
                }
                if (id[i] != 0)
                {
                    // An empty txt marks the first line, so no leading newline is added.
                    if (txt == "")
                    {
                        txt = bulitText(Game.C_Localization.GetLanguageTxt(id[i]), Arg);
                    }
                    else
                    {
                        txt += "\n" + bulitText(Game.C_Localization.GetLanguageTxt(id[i]), Arg);
                    }
                }
            }
            if (FristId > 0)
            {
                Firtxt = Game.C_Localization.GetLanguageTxt(FristId) + " ";
            }
            text.font = font;
            text.text = Firtxt + txt;
        }
        public void BulitTexts(Text text, int id, string[] TextArg = null, int FristId = 0)
        {
            string txt = "";
            string Firtxt = "";
            if (id != 0)
            {
                txt = Game.C_Localization.GetLanguageTxt(id);
                txt = bulitText(txt, TextArg);
            }
            if (FristId > 0)
            {
                Firtxt = Game.C_Localization.GetLanguageTxt(FristId) + " ";
            }
            text.font = font;
            text.text = Firtxt + txt;
        }
        public void BulitTexts(Text text, int[] id)
        {
            string txt = "";
            foreach (var strID in id)
            {
                if (txt == "")
                {
                    // With several ids, the first string becomes a yellow size-30 title through
                    // rich-text tags and the rest follow on new lines; a single id is shown plain.
                    // Because an empty txt decides which string is the title, an empty first
                    // string makes the next string the title.
                    if (id.Length > 1)
                    {
                        txt = "<color=yellow><size=30>" + Game.C_Localization.GetLanguageTxt(strID) + "</size></color>";
                    }
                    else
                    {
                        txt = Game.C_Localization.GetLanguageTxt(strID);
                    }
                }
                else
                {
                    txt += "\n" + Game.C_Localization.GetLanguageTxt(strID);
                }
            }
            text.font = font;
            text.text = txt;
        }

        /// <summary>
        /// Splits data on '#' and puts TextArg[i] after the i-th piece, so "A#B#C" with {"1","2"}
        /// gives "A1B2C". A null TextArg or text without '#' comes back unchanged. TextArg needs at
        /// least as many entries as there are '#' marks or the index throws; extra entries are
        /// ignored.
        /// </summary>
        private string bulitText(string data, string[] TextArg = null)
        {
            if (TextArg == null)
            {
                return data;
            }
            string Endtxt = "";
            var Arg = data.Split('#');
            if (Arg.Length == 1)
            {
                return data;
            }
            for (int i = 0; i < Arg.Length - 1; i++)
            {
                Endtxt = Endtxt + Arg[i] + TextArg[i];
            }
            data = Endtxt + Arg[Arg.Length - 1];
            return data;
        }
        public string GetLanguageTxt(int id)
        {
            Enum_Language language = Game.C_SetData.Language;
            string Text = "";
            // Only cn, en and tw are read; any other language value returns an empty string.
            switch (language)
            {
                case Enum_Language.cn:
                    Text = Game.C_CfgData.DataCfg_Language[id].cn;
                    break;
                case Enum_Language.en:
                    Text = Game.C_CfgData.DataCfg_Language[id].en;
                    break;
                case Enum_Language.tw:
                    Text = Game.C_CfgData.DataCfg_Language[id].tw;
                    break;
            }
            return Text;
        }
        public Localization()
        {
            // Game.Start creates this instance after C_Resource, which this call needs.
            this.font = Game.C_Resource.LoadResource<Font>("Font/SIMHEI", false);
        }
    }
}
