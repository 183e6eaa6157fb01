/*
 * Reads tab-separated configuration tables shipped as text resources and turns each row into a
 * typed record, stored in a public dictionary keyed by that record's Id. The constructor runs
 * twenty loaders one after another. Each loader gets its lines from GetData, skips the first four,
 * splits each remaining line on tabs and reads the cells in a fixed column order with a running
 * counter. Cells become int, invariant-culture float, raw string, or int arrays split on '|'. A
 * malformed cell, a short row or a repeated Id throws, which aborts the whole constructor, so no
 * partly loaded instance is returned.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 基础静态配置档
    /// </summary>
    public class StaticData
    {


        /// <summary>
        /// Loads the resource "01_Config/CfgTable/&lt;name&gt;" through Resources.Load and returns
        /// its text split into lines on '\n' alone. Every table loader in this class calls it once
        /// and then walks the array it returns. The name has no extension, as Resources paths
        /// require, and it is matched against the project's Resources folders. Each call also
        /// writes one log line, so a full construction logs twenty table names in the order the
        /// constructor calls them.
        /// </summary>
        private string[] GetData(string name)
        {
            Debug.Log("配置文件加载 =" + name);
            // The folder prefix is fixed here, so every table must sit in the same Resources
            // subfolder and only the table name varies between loaders.
            string path = "01_Config/CfgTable/" + name;
            TextAsset data = Resources.Load<TextAsset>(path);

            // String concatenation calls TextAsset.ToString, which yields the asset text. If
            // Resources.Load returns null, the null concatenates as an empty string and the split
            // yields one empty line. The loaders then start at row 4 and add nothing, leaving that
            // table's dictionary empty instead of throwing. Lines are split on '\n' only, so a
            // file saved with CRLF endings keeps a trailing '\r' on each line's last cell.
            // int.Parse and float.Parse accept that as trailing white space, but string cells keep
            // it.
            string[] alllines = (data + "").Split('\n');
            return alllines;
        }

        #region 加载Cfg_Achieve
        /// <summary>
        /// Holds achievement rows keyed by Id. It is created by the field initializer, which C#
        /// runs before the constructor body, so it already exists when LoadCfg_Achieve fills it.
        /// Nothing in this class clears or replaces it afterwards.
        /// </summary>
        public Dictionary<int, Cfg_Achieve> DataCfg_Achieve = new Dictionary<int, Cfg_Achieve>();

        /// <summary>
        /// Shows the pattern every loader below repeats: fetch lines, skip four header rows, split
        /// on tab, read the cells by position, then add the record under its Id. Here six int
        /// columns are read, Id through Des, with Name and Des held as ints and not as text.
        /// </summary>
        private void LoadCfg_Achieve()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Achieve");
            // Rows 0 to 3 are treated as header rows and never parsed. Every line from index 4 to
            // the end must be a full data row. An empty line, such as the one a trailing newline
            // leaves after the last row, reaches int.Parse as an empty Id and throws
            // FormatException.
            for (int index = 4; index < temp.Length; index++)
            {
                // The string index picks the tab character, so cells are split on tabs only. A
                // cell that itself contains a tab would shift every later column by one.
                string[] lineDatas = temp[index].Split("\t"[0]);
                // Index is a column cursor; each Index++ hands out the current column and moves
                // one right. The read order below must match the sheet's column order exactly.
                // Extra trailing columns are ignored, and a row with too few cells throws
                // IndexOutOfRangeException.
                int Index = 0;
                Cfg_Achieve data = new Cfg_Achieve();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                data.Val = int.Parse(lineDatas[Index++]);
                data.CardAward = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                // Dictionary.Add throws ArgumentException when the Id is already present, so each
                // Id must be unique within the table. The first duplicate stops this loader and
                // the constructor.
                DataCfg_Achieve.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Award
        /// <summary>
        /// Holds reward rows keyed by Id; LoadCfg_Award fills it during construction.
        /// </summary>
        public Dictionary<int, Cfg_Award> DataCfg_Award = new Dictionary<int, Cfg_Award>();

        private void LoadCfg_Award()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Award");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Award data = new Cfg_Award();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // icon is an int, while tile and Type are kept as raw strings with no conversion.
                // All 28 columns must still be present in each row.
                data.icon = int.Parse(lineDatas[Index++]);
                data.tile = lineDatas[Index++];
                data.Type = lineDatas[Index++];
                // The rest of the row is eight groups of three int cells: rand, award_id and num.
                // Group k starts at column 4 + 3 × (k − 1). For example, group 3 covers columns
                // 10, 11 and 12, and the last column read is num8 at column 27. Every one of the
                // eight groups must hold numbers; an empty cell throws.
                data.rand1 = int.Parse(lineDatas[Index++]);
                data.award_id1 = int.Parse(lineDatas[Index++]);
                data.num1 = int.Parse(lineDatas[Index++]);
                data.rand2 = int.Parse(lineDatas[Index++]);
                data.award_id2 = int.Parse(lineDatas[Index++]);
                data.num2 = int.Parse(lineDatas[Index++]);
                data.rand3 = int.Parse(lineDatas[Index++]);
                data.award_id3 = int.Parse(lineDatas[Index++]);
                data.num3 = int.Parse(lineDatas[Index++]);
                data.rand4 = int.Parse(lineDatas[Index++]);
                data.award_id4 = int.Parse(lineDatas[Index++]);
                data.num4 = int.Parse(lineDatas[Index++]);
                data.rand5 = int.Parse(lineDatas[Index++]);
                data.award_id5 = int.Parse(lineDatas[Index++]);
                data.num5 = int.Parse(lineDatas[Index++]);
                data.rand6 = int.Parse(lineDatas[Index++]);
                data.award_id6 = int.Parse(lineDatas[Index++]);
                data.num6 = int.Parse(lineDatas[Index++]);
                data.rand7 = int.Parse(lineDatas[Index++]);
                data.award_id7 = int.Parse(lineDatas[Index++]);
                data.num7 = int.Parse(lineDatas[Index++]);
                data.rand8 = int.Parse(lineDatas[Index++]);
                data.award_id8 = int.Parse(lineDatas[Index++]);
                data.num8 = int.Parse(lineDatas[Index++]);
                DataCfg_Award.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Card
        /// <summary>
        /// Holds card rows keyed by Id; LoadCfg_Card reads 27 columns per row into it.
        /// </summary>
        public Dictionary<int, Cfg_Card> DataCfg_Card = new Dictionary<int, Cfg_Card>();

        private void LoadCfg_Card()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Card");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Card data = new Cfg_Card();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                data.UpDes = int.Parse(lineDatas[Index++]);
                // List cells are split on '|' and each piece goes through int.Parse, so "3|5|7"
                // becomes {3, 5, 7}. A blank cell splits into one empty string and throws, so a
                // list column needs at least one number, for example 0. Spaces around the pieces
                // are tolerated by int.Parse.
                data.ShowTip = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Cost = int.Parse(lineDatas[Index++]);
                data.CostAddType = int.Parse(lineDatas[Index++]);
                data.AreaAtt = int.Parse(lineDatas[Index++]);
                data.Lock = int.Parse(lineDatas[Index++]);
                data.Type = int.Parse(lineDatas[Index++]);
                data.Level = int.Parse(lineDatas[Index++]);
                data.UpCard = int.Parse(lineDatas[Index++]);
                data.Class = int.Parse(lineDatas[Index++]);
                data.Price = int.Parse(lineDatas[Index++]);
                data.Nothingness = int.Parse(lineDatas[Index++]);
                data.Attack = int.Parse(lineDatas[Index++]);
                data.Hp = int.Parse(lineDatas[Index++]);
                // Entity and DiscardEntity are two adjacent list columns. Both use the same '|'
                // rule, so neither may be left blank.
                data.Entity = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.DiscardEntity = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.AICarp = int.Parse(lineDatas[Index++]);
                data.AIHero = int.Parse(lineDatas[Index++]);
                data.AIWait = int.Parse(lineDatas[Index++]);
                // PlaneMove_Z is read before PlaneMove_X, but Plane_X comes before Plane_Z just
                // below. The sheet must follow exactly this mixed order, or the X and Z values
                // swap.
                data.PlaneMove_Z = int.Parse(lineDatas[Index++]);
                data.PlaneMove_X = int.Parse(lineDatas[Index++]);
                // InvariantCulture makes '.' the decimal separator whatever the device locale, so
                // "1.5" parses to 1.5f. Without it, a comma-decimal locale would reject "1.5" or
                // read it differently.
                data.Plane_X = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.Plane_Z = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                DataCfg_Card.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Decks
        /// <summary>
        /// Holds deck rows keyed by Id; each row has five columns.
        /// </summary>
        public Dictionary<int, Cfg_Decks> DataCfg_Decks = new Dictionary<int, Cfg_Decks>();

        private void LoadCfg_Decks()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Decks");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Decks data = new Cfg_Decks();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.IniLock = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                // The deck's card list is a '|'-separated int cell, and it is the last column
                // read, so a trailing '\r' on CRLF files is absorbed by int.Parse. It must contain
                // at least one number.
                data.Cards = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_Decks.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Dialogue
        /// <summary>
        /// Holds dialogue rows keyed by Id, with four int columns: Id, Carp, Pause and Des.
        /// </summary>
        public Dictionary<int, Cfg_Dialogue> DataCfg_Dialogue = new Dictionary<int, Cfg_Dialogue>();

        private void LoadCfg_Dialogue()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Dialogue");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Dialogue data = new Cfg_Dialogue();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Carp = int.Parse(lineDatas[Index++]);
                data.Pause = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                DataCfg_Dialogue.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Entity
        /// <summary>
        /// Holds entity rows keyed by Id. At 45 columns, this is the widest table loaded here.
        /// </summary>
        public Dictionary<int, Cfg_Entity> DataCfg_Entity = new Dictionary<int, Cfg_Entity>();

        private void LoadCfg_Entity()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Entity");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Entity data = new Cfg_Entity();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // Unlike most tables, Name and Des here are kept as strings, not ints, so they
                // take the cell text as-is.
                data.Name = lineDatas[Index++];
                data.Des = lineDatas[Index++];
                data.Prefab = int.Parse(lineDatas[Index++]);
                data.AreaAtt = int.Parse(lineDatas[Index++]);
                data.UnitCard = int.Parse(lineDatas[Index++]);
                data.Type = int.Parse(lineDatas[Index++]);
                data.Class = int.Parse(lineDatas[Index++]);
                data.Size = int.Parse(lineDatas[Index++]);
                data.Undead = int.Parse(lineDatas[Index++]);
                data.PetCard = int.Parse(lineDatas[Index++]);
                data.Redeem = int.Parse(lineDatas[Index++]);
                data.Divine = int.Parse(lineDatas[Index++]);
                data.Shield = int.Parse(lineDatas[Index++]);
                data.Back = int.Parse(lineDatas[Index++]);
                // From here on, int, float and '|' list columns are interleaved. A single missing
                // tab anywhere shifts every later cell, and this usually shows up as a
                // FormatException on the next cell of a different type.
                data.TriggerTrea = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.TriggerDialogue = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.DeadUp = int.Parse(lineDatas[Index++]);
                data.TriggerCont = int.Parse(lineDatas[Index++]);
                data.TriggerMask = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Trigger = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                // CoolDown and Life are floats parsed with InvariantCulture, so "0.5" stays 0.5 on
                // every locale; the list columns around them still need whole numbers.
                data.CoolDown = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.Life = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.LifeAdd = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Ammo = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.AmmoAdd = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Target = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Attack = int.Parse(lineDatas[Index++]);
                data.HP = int.Parse(lineDatas[Index++]);
                // Crit and LifeSteal are read as invariant-culture floats, while Attack and HP
                // just above them are ints. A value like "10.0" in those int columns would throw.
                data.Crit = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.LifeSteal = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.Att_Type = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Att_Val = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Speed = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.Rotation = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.RangeXAdd = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.RangeX = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.RangeZ = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.SubEntity = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Effect = int.Parse(lineDatas[Index++]);
                data.Hit = int.Parse(lineDatas[Index++]);
                data.AttackType = int.Parse(lineDatas[Index++]);
                data.Attack_Val_1 = int.Parse(lineDatas[Index++]);
                data.Attack_Val_2 = int.Parse(lineDatas[Index++]);
                // Attack_Val_3 is column 44, the last one read. Any columns beyond it are ignored.
                data.Attack_Val_3 = int.Parse(lineDatas[Index++]);
                DataCfg_Entity.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_EvenSelet
        /// <summary>
        /// Holds event-choice rows keyed by Id, with twelve columns that are mostly '|' lists.
        /// </summary>
        public Dictionary<int, Cfg_EvenSelet> DataCfg_EvenSelet = new Dictionary<int, Cfg_EvenSelet>();

        private void LoadCfg_EvenSelet()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_EvenSelet");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_EvenSelet data = new Cfg_EvenSelet();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.SeletDes = int.Parse(lineDatas[Index++]);
                data.Color = int.Parse(lineDatas[Index++]);
                // ContFrist, SeletFristType and SeletFristVal are three separate list cells. This
                // loader does not check that the Type and Val lists have the same length; it
                // parses whatever counts are present.
                data.ContFrist = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.SeletFristType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.SeletFristVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Cont = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                // Rand is the only float column in this table, parsed with InvariantCulture so
                // "0.25" reads as 0.25f everywhere.
                data.Rand = float.Parse(lineDatas[Index++], CultureInfo.InvariantCulture);
                data.SeletType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.SeletVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.SeletRandType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.SeletRandVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_EvenSelet.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Hero
        /// <summary>
        /// Holds hero rows keyed by Id, with seventeen columns in total.
        /// </summary>
        public Dictionary<int, Cfg_Hero> DataCfg_Hero = new Dictionary<int, Cfg_Hero>();

        private void LoadCfg_Hero()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Hero");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Hero data = new Cfg_Hero();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                data.Class = int.Parse(lineDatas[Index++]);
                data.MzSkill = int.Parse(lineDatas[Index++]);
                data.MzSkillCoolDown = int.Parse(lineDatas[Index++]);
                // Pets is a '|' int list. WallId, WallHp and the Add* columns that follow are
                // plain ints.
                data.Pets = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.WallId = int.Parse(lineDatas[Index++]);
                data.WallHp = int.Parse(lineDatas[Index++]);
                data.AddHp = int.Parse(lineDatas[Index++]);
                data.AddAttack = int.Parse(lineDatas[Index++]);
                data.AddMagic = int.Parse(lineDatas[Index++]);
                data.BaseCard = int.Parse(lineDatas[Index++]);
                data.IniGold = int.Parse(lineDatas[Index++]);
                // IniTreasure and IniCard close the row as list cells. IniCard is the last column,
                // and each needs at least one number.
                data.IniTreasure = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.IniCard = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_Hero.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Item
        /// <summary>
        /// Holds item rows keyed by Id; the loader reads six columns but stores only five fields.
        /// </summary>
        public Dictionary<int, Cfg_Item> DataCfg_Item = new Dictionary<int, Cfg_Item>();

        private void LoadCfg_Item()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Item");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Item data = new Cfg_Item();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // Column 1 is stepped over without being read, so Name comes from column 2.
                // Removing this increment would shift Name, Des, Type and Class one column left.
                Index++;
                // Name and Des are stored as raw strings, so no conversion can fail here; Type and
                // Class must still be ints.
                data.Name = lineDatas[Index++];
                data.Des = lineDatas[Index++];
                data.Type = int.Parse(lineDatas[Index++]);
                data.Class = int.Parse(lineDatas[Index++]);
                DataCfg_Item.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Language
        /// <summary>
        /// Holds text rows keyed by Id, with one string field per language column.
        /// </summary>
        public Dictionary<int, Cfg_Language> DataCfg_Language = new Dictionary<int, Cfg_Language>();

        private void LoadCfg_Language()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Language");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Language data = new Cfg_Language();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // The six text columns are read in the fixed order cn, en, tw, de, fr, jp.
                // Reordering the sheet's columns would put text under the wrong field, since
                // nothing here checks the header.
                data.cn = lineDatas[Index++];
                data.en = lineDatas[Index++];
                data.tw = lineDatas[Index++];
                data.de = lineDatas[Index++];
                data.fr = lineDatas[Index++];
                // jp is the last column and a raw string, so on a CRLF file it keeps the line's
                // trailing '\r'. A cell holding a newline would split the row across two lines and
                // break parsing.
                data.jp = lineDatas[Index++];
                DataCfg_Language.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Level
        /// <summary>
        /// Holds level rows keyed by Id: Name, Icon, MapId and Layer, all ints.
        /// </summary>
        public Dictionary<int, Cfg_Level> DataCfg_Level = new Dictionary<int, Cfg_Level>();

        private void LoadCfg_Level()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Level");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Level data = new Cfg_Level();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                data.MapId = int.Parse(lineDatas[Index++]);
                data.Layer = int.Parse(lineDatas[Index++]);
                DataCfg_Level.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_MazeArea
        /// <summary>
        /// Holds maze-area rows keyed by Id; the loader reads fifteen columns and stores fourteen
        /// fields.
        /// </summary>
        public Dictionary<int, Cfg_MazeArea> DataCfg_MazeArea = new Dictionary<int, Cfg_MazeArea>();

        private void LoadCfg_MazeArea()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_MazeArea");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_MazeArea data = new Cfg_MazeArea();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // Column 1 is skipped, as in the item and maze-map tables, so Name is taken from
                // column 2.
                Index++;
                data.Name = int.Parse(lineDatas[Index++]);
                data.AreaType = int.Parse(lineDatas[Index++]);
                data.AreaWeight = int.Parse(lineDatas[Index++]);
                data.AddWeight = int.Parse(lineDatas[Index++]);
                data.Teams = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.MazeEven = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                // Gold_R, Gold_T, PetLevel and HpAward are single ints placed between two groups
                // of list cells. The three award lists that follow end the row, and each needs at
                // least one number.
                data.Gold_R = int.Parse(lineDatas[Index++]);
                data.Gold_T = int.Parse(lineDatas[Index++]);
                data.PetLevel = int.Parse(lineDatas[Index++]);
                data.HpAward = int.Parse(lineDatas[Index++]);
                data.GoldAward = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.CardsAward = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.TreasureAward = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_MazeArea.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_MazeEven
        /// <summary>
        /// Holds maze-event rows keyed by Id, with four option lists after the five int columns.
        /// </summary>
        public Dictionary<int, Cfg_MazeEven> DataCfg_MazeEven = new Dictionary<int, Cfg_MazeEven>();

        private void LoadCfg_MazeEven()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_MazeEven");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_MazeEven data = new Cfg_MazeEven();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Class = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                // The four EvenSelet_n cells are parsed independently. Each must contain at least
                // one '|'-separated int, even when the option is unused.
                data.EvenSelet_1 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.EvenSelet_2 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.EvenSelet_3 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.EvenSelet_4 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_MazeEven.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_MazeMap
        /// <summary>
        /// Holds maze-map rows keyed by Id; the loader reads eight columns and stores seven fields.
        /// </summary>
        public Dictionary<int, Cfg_MazeMap> DataCfg_MazeMap = new Dictionary<int, Cfg_MazeMap>();

        private void LoadCfg_MazeMap()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_MazeMap");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_MazeMap data = new Cfg_MazeMap();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // Column 1 is skipped here as well, so MapMaxYLayer comes from column 2.
                Index++;
                data.MapMaxYLayer = int.Parse(lineDatas[Index++]);
                data.MonterHp = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.MapMaxXRow = int.Parse(lineDatas[Index++]);
                data.PathNum = int.Parse(lineDatas[Index++]);
                data.Areas = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                // LayerAreas is split on '|' but kept as strings with no int conversion, so a
                // blank cell yields a one-element array holding an empty string and does not
                // throw. Being the last column, its final element keeps a trailing '\r' on CRLF
                // files.
                data.LayerAreas = lineDatas[Index++].Split("|"[0]);
                DataCfg_MazeMap.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_MazeTalent
        /// <summary>
        /// Holds maze-talent rows keyed by Id, with eight columns.
        /// </summary>
        public Dictionary<int, Cfg_MazeTalent> DataCfg_MazeTalent = new Dictionary<int, Cfg_MazeTalent>();

        private void LoadCfg_MazeTalent()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_MazeTalent");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_MazeTalent data = new Cfg_MazeTalent();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                // Frist and Entity are list cells, while EvenSelet between them is a single int,
                // not a list like the EvenSelet columns of the maze-event table.
                data.Frist = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Icon = int.Parse(lineDatas[Index++]);
                data.EvenSelet = int.Parse(lineDatas[Index++]);
                data.Entity = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Pet = int.Parse(lineDatas[Index++]);
                DataCfg_MazeTalent.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Pets
        /// <summary>
        /// Holds pet rows keyed by Id; all eleven columns are single ints, so no cell may be blank.
        /// </summary>
        public Dictionary<int, Cfg_Pets> DataCfg_Pets = new Dictionary<int, Cfg_Pets>();

        private void LoadCfg_Pets()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Pets");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Pets data = new Cfg_Pets();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.ShowCard = int.Parse(lineDatas[Index++]);
                data.Dialogue = int.Parse(lineDatas[Index++]);
                data.IniLock = int.Parse(lineDatas[Index++]);
                data.CostLock = int.Parse(lineDatas[Index++]);
                data.UpId = int.Parse(lineDatas[Index++]);
                data.AddAttack = int.Parse(lineDatas[Index++]);
                data.AddHp = int.Parse(lineDatas[Index++]);
                data.CoolDown = int.Parse(lineDatas[Index++]);
                data.ShowEntity = int.Parse(lineDatas[Index++]);
                DataCfg_Pets.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Setting
        /// <summary>
        /// Holds setting rows keyed by Id, with two list columns after the Id.
        /// </summary>
        public Dictionary<int, Cfg_Setting> DataCfg_Setting = new Dictionary<int, Cfg_Setting>();

        private void LoadCfg_Setting()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Setting");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Setting data = new Cfg_Setting();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                // Name is an int array here, not a string or single int, so this cell must hold
                // '|'-separated numbers, such as "12|13".
                data.Name = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.ValArray = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_Setting.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Talent
        /// <summary>
        /// Holds talent rows keyed by Id, with twelve columns.
        /// </summary>
        public Dictionary<int, Cfg_Talent> DataCfg_Talent = new Dictionary<int, Cfg_Talent>();

        private void LoadCfg_Talent()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Talent");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Talent data = new Cfg_Talent();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                data.Frist = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.CostStar = int.Parse(lineDatas[Index++]);
                data.OpenCards = int.Parse(lineDatas[Index++]);
                data.IniGold = int.Parse(lineDatas[Index++]);
                data.IniHp = int.Parse(lineDatas[Index++]);
                // The row ends with two type/value list pairs: BattleAttType/BattleAttVal, then
                // AttType/AttVal. This loader does not require the lengths within a pair to match.
                data.BattleAttType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.BattleAttVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.AttType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.AttVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_Talent.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Teams
        /// <summary>
        /// Holds team rows keyed by Id. With 25 columns, it has the most list cells of any table
        /// here.
        /// </summary>
        public Dictionary<int, Cfg_Teams> DataCfg_Teams = new Dictionary<int, Cfg_Teams>();

        private void LoadCfg_Teams()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Teams");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Teams data = new Cfg_Teams();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.ShowTrea = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.ShowCard = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                data.Pet = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Dialogue = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                // Treasure_0, Treasure_1 and Scroll_1 to Scroll_3 are five consecutive list cells.
                // One missing tab among them shifts Class and the ints after it onto list text,
                // where int.Parse would throw on any '|'.
                data.Treasure_0 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Treasure_1 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Scroll_1 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Scroll_2 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Scroll_3 = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Class = int.Parse(lineDatas[Index++]);
                data.WallId = int.Parse(lineDatas[Index++]);
                data.BaseCardLevel = int.Parse(lineDatas[Index++]);
                data.BaseCardUp = int.Parse(lineDatas[Index++]);
                data.BaseCard = int.Parse(lineDatas[Index++]);
                data.RandTreaLevel = int.Parse(lineDatas[Index++]);
                data.RandTrea = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Player = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                // MonsterLevel is a single int placed between the Player list and the two monster
                // lists, and Monster is the last column read.
                data.MonsterLevel = int.Parse(lineDatas[Index++]);
                data.Monster_Ex = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.Monster = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                DataCfg_Teams.Add(data.Id, data);
            }
        }
        #endregion
        #region 加载Cfg_Treasure
        /// <summary>
        /// Holds treasure rows keyed by Id, with seventeen columns.
        /// </summary>
        public Dictionary<int, Cfg_Treasure> DataCfg_Treasure = new Dictionary<int, Cfg_Treasure>();

        private void LoadCfg_Treasure()
        {
            //获得第index行的数据行
            string[] temp = GetData("Cfg_Treasure");
            for (int index = 4; index < temp.Length; index++)
            {
                string[] lineDatas = temp[index].Split("\t"[0]);
                int Index = 0;
                Cfg_Treasure data = new Cfg_Treasure();
                //添加数据
                data.Id = int.Parse(lineDatas[Index++]);
                data.Name = int.Parse(lineDatas[Index++]);
                data.Des = int.Parse(lineDatas[Index++]);
                data.Lock = int.Parse(lineDatas[Index++]);
                data.Icon = int.Parse(lineDatas[Index++]);
                data.Level = int.Parse(lineDatas[Index++]);
                data.UpTrea = int.Parse(lineDatas[Index++]);
                data.Class = int.Parse(lineDatas[Index++]);
                data.Price = int.Parse(lineDatas[Index++]);
                // Five list cells follow, Entity through BattleAttVal. TriggerType and TriggerVal
                // then close the row as single ints.
                data.Entity = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.AttType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.AttVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.BattleAttType = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.BattleAttVal = Array.ConvertAll<string, int>(lineDatas[Index++].Split("|"[0]), (string s) => int.Parse(s));
                data.TriggerType = int.Parse(lineDatas[Index++]);
                data.TriggerVal = int.Parse(lineDatas[Index++]);
                DataCfg_Treasure.Add(data.Id, data);
            }
        }
        #endregion
        /// <summary>
        /// Loading happens entirely in the constructor, so creating an instance performs twenty
        /// synchronous resource loads and parses on the calling thread. Any exception from a loader
        /// propagates out of new StaticData(), and the caller gets no instance at all.
        /// </summary>
        public StaticData()
        {
            // No loader reads another table's dictionary, so the call order affects only the log
            // order and which table fails first. The first failing table stops every loader after
            // it.
            LoadCfg_Achieve();
            LoadCfg_Award();
            LoadCfg_Card();
            LoadCfg_Decks();
            LoadCfg_Dialogue();
            LoadCfg_Entity();
            LoadCfg_EvenSelet();
            LoadCfg_Hero();
            LoadCfg_Item();
            LoadCfg_Language();
            LoadCfg_Level();
            LoadCfg_MazeArea();
            LoadCfg_MazeEven();
            LoadCfg_MazeMap();
            LoadCfg_MazeTalent();
            LoadCfg_Pets();
            LoadCfg_Setting();
            LoadCfg_Talent();
            LoadCfg_Teams();
            LoadCfg_Treasure();
        }
    }
}
