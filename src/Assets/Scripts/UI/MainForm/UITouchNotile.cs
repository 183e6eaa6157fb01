/*
 * A tooltip pop-up that follows the pointer. A "TouchNotileShow" message fills its text from an
 * array of text ids, and Update keeps it placed relative to the pointer every frame within fixed
 * bounds on the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UITouchNotile : BaseUIForm
    {

        public ShrinkText text;
        private Vector2 pos = Vector2.zero;
        private Canvas _TraCanvas;
        private Camera _UICamera;
        /// <summary>
        /// Half the screen height in pixels, taken each time the tooltip is enabled. posShow uses
        /// it to clamp the vertical position.
        /// </summary>
        private float Hight;
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Pentrate;
            _UICamera = GameObject.FindGameObjectWithTag("TagUICamera").GetComponent<Camera>();
            _TraCanvas = GameObject.FindGameObjectWithTag("TagCanvas").GetComponent<Canvas>();
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.TouchNotile, p =>
            {
                if (p.Key == "TouchNotileShow")
                {
                    int[] textIds = (int[])p.Values;
                    Game.C_Localization.BulitTexts(text, textIds);
                    posShow();
                }


            });
        }

        void Update()
        {
            posShow();
        }

        private void OnEnable()
        {
            Hight = Screen.height / 2f;
        }

        void posShow()
        {
            Vector3 mousePos = Input.mousePosition; //直接用鼠标的屏幕坐标 
            Vector2 current;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_TraCanvas.transform as RectTransform, mousePos, _UICamera, out current))
            {
                // The tooltip sits 150 units above the pointer, clamped to 400 - Hight up to Hight
                // - 400. With Hight 540, a pointer at y 500 gives min(650, 140) = 140.
                pos.y = Mathf.Max(Mathf.Min(current.y + 150, Hight - 400), 400 - Hight);
                // The tooltip is moved 200 units toward the centre (left on the right half, right
                // on the left half), then clamped to ±530. For example, x 300 becomes 100.
                if (current.x >= 0)
                {
                    pos.x = Mathf.Max(Mathf.Min(current.x - 200, 530), -530);
                }
                else
                {
                    pos.x = Mathf.Max(Mathf.Min(current.x + 200, 530), -530);
                }

            }
            // If the screen-to-canvas conversion fails, the last position is reused.
            GetComponent<RectTransform>().anchoredPosition = pos;
        }

    }
}
