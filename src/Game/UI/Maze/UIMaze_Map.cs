/*
 * Shows the maze map screen. When a "MazeIni" message carrying MazeMapData arrives on the UI
 * channel, it either plays a timed intro on layer 0 or sets the scroll position from the current
 * layer. It then builds the layer rows and one button per maze area in the grid. Each area button
 * takes its position from its tile coordinates, and its look, treasure icons and label from its
 * type and state. The enter button loads the logon scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{

    public class UIMaze_Map : BaseUIForm
    {

        [SerializeField] Transform m_TreaShow;
        [SerializeField] Transform m_MazeAreaInstanceCanvas;
        [SerializeField] Transform m_MazeBgCanvas;
        [SerializeField] Transform m_MazeLayerCanvas;
        /// <summary>
        /// All m_Bg images are tinted per map id; elements from index 1 also scroll with the layer.
        /// </summary>
        [SerializeField] Image[] m_Bg;
        [SerializeField] Text m_MazeNane;

        [SerializeField] Scrollbar m_MazeMapBar;
        [SerializeField] Transform m_MazeArea;
        [SerializeField] Transform m_MazeLayer;
        /// <summary>
        /// These arrays are indexed by (int)MazeAreaType, so each needs an entry for every area
        /// type used; index 0 of m_MazeAreaImage also serves as the background for inactive
        /// non-boss areas.
        /// </summary>
        [SerializeField] Sprite[] m_MazeAreaImage;
        [SerializeField] Sprite[] m_MazeAreaItem;
        /// <summary>
        /// m_MazeAreaItemAt is used for Activate areas, m_MazeAreaItem for every other state.
        /// </summary>
        [SerializeField] Sprite[] m_MazeAreaItemAt;

        void Start()
        {
            Game.C_Audio.PlayMazeMusic();
        }

        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(gameObject);

            RigisterButtonObjectEvent("btn_Enter", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_Scene.LoadScene((int)SceneId.LogonScene);

            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                if (p.Key == "MazeIni")
                {
                    var mazeMapData = (MazeMapData)p.Values;
                    // Fraction of the scroll range passed to the backgrounds; it stays 1 on layer
                    // 0.
                    float moveLong = 1;
                    // On layer 0 the scrollbar animator and background ScrollMove drive the view
                    // while the ScrollRect is off, and the maze name is shown; OnTweenComplete
                    // reverses all of this after 6 seconds.
                    if (mazeMapData.NowLayer == 0)
                    {

                        m_MazeMapBar.transform.GetComponent<Animator>().enabled = true;

                        m_MazeBgCanvas.transform.GetComponent<ScrollMove>().enabled = true;
                        GetComponent<ScrollRect>().enabled = false;

                        Game.C_Localization.BulitText(m_MazeNane, Game.C_CfgData.DataCfg_Level[mazeMapData.MapId].Name);
                        m_MazeNane.gameObject.SetActive(true);
                        StartCoroutine(OnTweenComplete(6));

                    }
                    else
                    {
                        // Other layers jump straight to NowLayer / 20 on the scrollbar, e.g. layer
                        // 5 gives 0.25.
                        moveLong = mazeMapData.NowLayer / 20f;
                        m_MazeMapBar.transform.GetComponent<Animator>().enabled = false;
                        m_MazeBgCanvas.transform.GetComponent<ScrollMove>().enabled = false;
                        m_MazeMapBar.transform.GetComponent<Scrollbar>().value = moveLong;
                    }


                    // Index 0 of m_Bg is skipped; the rest get ScrollMove enabled and moved to the
                    // same fraction.
                    for (int i = 1; i < m_Bg.Length; i++)
                    {
                        m_Bg[i].transform.GetComponent<ScrollMove>().enabled = true;
                        m_Bg[i].transform.GetComponent<ScrollMove>().Move(moveLong);

                    }

                    CreateAllMazeArea(mazeMapData);
                }

            });

        }

        /// <summary>
        /// Started only from the layer-0 path: it waits the given seconds, turns off the intro
        /// drivers, returns control to the ScrollRect and hides the maze name.
        /// </summary>
        IEnumerator OnTweenComplete(float time)
        {
            yield return new WaitForSeconds(time);

            m_MazeMapBar.transform.GetComponent<Animator>().enabled = false;
            m_MazeBgCanvas.transform.GetComponent<ScrollMove>().enabled = false;
            GetComponent<ScrollRect>().enabled = true;


            m_MazeNane.gameObject.SetActive(false);
            yield return null;
        }



        /// <summary>
        /// Builds the layer rows, tints the backgrounds by map id and creates one item per non-null
        /// grid cell.
        /// </summary>
        void CreateAllMazeArea(MazeMapData mazeMapData)
        {


            // Creates MapMaxLayer + 2 layer rows, e.g. 12 for a ten-layer map.
            for (int i = 0; i < mazeMapData.MapMaxLayer + 2; i++)
            {
                Transform layer = Instantiate(m_MazeLayer);
                layer.SetParent(m_MazeLayerCanvas);
                layer.localScale = Vector3.one;

            }

            // Map ids 2, 3 and 4 tint every m_Bg image; any other id keeps the existing colors.
            switch (mazeMapData.MapId)
            {
                case 2:
                    for (int i = 0; i < m_Bg.Length; i++)
                    {
                        m_Bg[i].color = Color.green;

                    }
                    break;
                case 3:
                    for (int i = 0; i < m_Bg.Length; i++)
                    {
                        m_Bg[i].color = Color.red;

                    }
                    break;
                case 4:
                    for (int i = 0; i < m_Bg.Length; i++)
                    {
                        m_Bg[i].color = Color.yellow;

                    }
                    break;

            }

            for (int y = 0; y < mazeMapData.Array_MazeArea.Length; y++)
            {

                for (int x = 0; x < mazeMapData.Array_MazeArea[y].Length; x++)
                {
                    if (mazeMapData.Array_MazeArea[y][x] != null)
                    {
                        // An area counts as big when row 1 of the grid has no area in its column;
                        // reading Array_MazeArea[1] requires the grid to have at least two rows.
                        bool big = false;
                        if (mazeMapData.Array_MazeArea[1][x] == null)
                        {
                            big = true;
                        }
                        CreateMazeAreaItem(mazeMapData.Array_MazeArea[y][x], big);
                    }
                }

            }

        }

        /// <summary>
        /// Instantiates one area button and sets its position, clickability, scale tween, treasure
        /// icons, label, finish stamp and sprites from the area's tile, type and state.
        /// </summary>
        void CreateMazeAreaItem(MazeArea mazeArea, bool big)
        {
            Transform areaItem = Instantiate(m_MazeArea);
            areaItem.SetParent(m_MazeAreaInstanceCanvas);
            RectTransform areaRect = areaItem.GetComponent<RectTransform>();

            int x;
            int y;
            // Columns alternate around x = 800 in 240-unit steps: even X goes right (0 → 800, 2 →
            // 1040) and odd X goes left (1 → 560, 3 → 320).
            if ((mazeArea.Tile.X % 2) == 0)
            {
                x = 800 + mazeArea.Tile.X / 2 * 240;
            }
            else
            {
                x = 800 - (mazeArea.Tile.X + 1) / 2 * 240;
            }

            // Rows are 200 apart starting at 200 (Y 3 → 800), and Boss areas sit one row higher,
            // e.g. 1000.
            y = (mazeArea.Tile.Y) * 200 + 200;
            if (mazeArea.AreaType == MazeAreaType.Boss)
            {
                y += 200;
            }
            areaRect.localPosition = new Vector3(x, y);
            areaRect.localScale = Vector3.one;


            Image bg = areaItem.GetComponent<UIMazeAreaItem>().BG;
            Image item = areaItem.GetComponent<UIMazeAreaItem>().Item;
            Text areaName = areaItem.GetComponent<UIMazeAreaItem>().Name;
            Transform panel = areaItem.GetComponent<UIMazeAreaItem>().Panel;

            areaItem.GetComponent<UIMazeAreaItem>().areaItemMzaeTile = new MazeTile(mazeArea.Tile.X, mazeArea.Tile.Y);
            Button mButton = areaItem.GetComponent<Button>();
            // Locked and finished areas can't be clicked; every other state can.
            if ((mazeArea.AreaState == MazeAreaState.Lock) || (mazeArea.AreaState == MazeAreaState.Finish))
            {
                mButton.interactable = false;
            }
            else
            {
                mButton.interactable = true;
            }
            TweenScale ts = item.GetComponent<TweenScale>();
            // Only Activate areas get treasure icons, the always-set label and a raycast target on
            // the background; bosses among them skip the scale tween.
            if (mazeArea.AreaState == MazeAreaState.Activate)
            {

                if (mazeArea.AreaType != MazeAreaType.Boss)
                {
                    ts.enabled = true;
                }
                if (big)
                {
                    panel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(100, 100);
                }
                if (mazeArea.AreaType == MazeAreaType.Boss)
                {
                    panel.GetComponent<GridLayoutGroup>().childAlignment = TextAnchor.LowerLeft;
                }

                // Team 0 means no team here, and zero entries in the team's ShowTrea list are
                // skipped.
                if (mazeArea.Team != 0)
                {
                    int[] TreaList = Game.C_CfgData.DataCfg_Teams[mazeArea.Team].ShowTrea;
                    for (int j = 0; j < TreaList.Length; j++)
                    {
                        if (TreaList[j] != 0)
                        {
                            showTrea(panel, TreaList[j]);
                        }

                    }
                }

                if (mazeArea.RandTrea != 0)
                {
                    showTrea(panel, mazeArea.RandTrea);
                }

                areaName.gameObject.SetActive(true);

                // Monster, Elite and Boss labels combine a prefix key (190, 191 or 196) with the
                // team name; other types use the maze area's own name key.
                if (mazeArea.AreaType == MazeAreaType.Monster)
                {
                    Game.C_Localization.BulitTexts(areaName, new int[] { 190, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name });

                }
                else if (mazeArea.AreaType == MazeAreaType.Elite)
                {
                    Game.C_Localization.BulitTexts(areaName, new int[] { 191, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name });
                }
                else if (mazeArea.AreaType == MazeAreaType.Boss)
                {
                    Game.C_Localization.BulitTexts(areaName, new int[] { 196, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name });
                }
                else
                {
                    Game.C_Localization.BulitText(areaName, Game.C_CfgData.DataCfg_MazeArea[mazeArea.AreaId].Name);
                }

                bg.raycastTarget = true;
            }
            else
            {
                // Inactive bosses still get their label, while other inactive areas get no label
                // text here.
                if (mazeArea.AreaType == MazeAreaType.Boss)
                {
                    areaName.gameObject.SetActive(true);
                    Game.C_Localization.BulitTexts(areaName, new int[] { 196, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name });

                }
                ts.enabled = false;
                bg.raycastTarget = false;
            }


            Transform finish = areaItem.GetComponent<UIMazeAreaItem>().finish;
            if (mazeArea.AreaState == MazeAreaState.Finish)
            {
                finish.gameObject.SetActive(true);
                // The finish stamp gets a random tilt between 0 and 180 degrees each time the item
                // is built.
                finish.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, Random.Range(0f, 180f));
            }
            else
            {
                finish.gameObject.SetActive(false);
            }

            if (mazeArea.AreaState == MazeAreaState.Activate)
            {
                bg.sprite = m_MazeAreaImage[(int)mazeArea.AreaType];
                item.sprite = m_MazeAreaItemAt[(int)mazeArea.AreaType];
            }
            else
            {
                // Inactive bosses keep their type background; other inactive areas use the shared
                // index-0 background.
                if (mazeArea.AreaType == MazeAreaType.Boss)
                {
                    bg.sprite = m_MazeAreaImage[(int)mazeArea.AreaType];
                }
                else
                {
                    bg.sprite = m_MazeAreaImage[0];
                }

                item.sprite = m_MazeAreaItem[(int)mazeArea.AreaType];
            }
            item.SetNativeSize();
            // Big non-boss areas get a fixed 700 × 130 background; everything else uses the
            // sprite's native size.
            if (big && mazeArea.AreaType != MazeAreaType.Boss)
            {
                bg.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 130);
            }
            else
            {
                bg.SetNativeSize();
            }


        }

        /// <summary>
        /// Adds one treasure icon to the panel. TouchShowItem receives the treasure's name and
        /// description keys, and the TreaShowItem component and its Num child are turned off so
        /// only the icon remains.
        /// </summary>
        void showTrea(Transform TreaPanel, int treaId)
        {
            Transform treaItem = Instantiate(m_TreaShow);
            treaItem.SetParent(TreaPanel);
            treaItem.transform.localScale = Vector3.one;
            var onclick = treaItem.gameObject.AddComponent<TouchShowItem>();
            onclick.IdText = new int[] { Game.C_CfgData.DataCfg_Treasure[treaId].Name, Game.C_CfgData.DataCfg_Treasure[treaId].Des };
            treaItem.GetComponent<TreaShowItem>().enabled = false;
            UnityHelps.FindTheChild(treaItem.gameObject, "Num").gameObject.SetActive(false);
            int treaIcon = Game.C_CfgData.DataCfg_Treasure[treaId].Icon;

            // The icon comes from a prefab at IconSprite/Treasure_<Icon> under Resources. That
            // prefab must exist and carry a SpriteRenderer; otherwise Load returns null or
            // GetComponent finds nothing, and the call throws.
            treaItem.GetComponent<Image>().sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + treaIcon).GetComponent<SpriteRenderer>().sprite;


        }

    }
}
