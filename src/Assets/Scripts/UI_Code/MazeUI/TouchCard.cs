/*
 * Click and hover behaviours for card buttons; each one needs a Button and a CardItem on the same
 * object. Hovering enlarges the card and leaving restores it. AddBless and AddBase send the card's
 * Uid and config id on the UI channel, which the main city form uses to step from the bless panel
 * to the base panel. AddGold closes the card selection and reports its gold amount. Change, Copy
 * and Frist open UIMaze_CardUp and then send the card, with its bless, on the CardUpShow channel.
 */
using WELRINOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>
    /// Base-card choice dealt by the main city form; it rests at 1.5 and grows to 2 under the
    /// pointer.
    /// </summary>
    public class TouchCardAddBase : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(2, 2, 2);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        /// <summary>
        /// Start sets the 1.5 rest scale, overriding the scale of one that the spawner gives, and
        /// spins the card in from 90 degrees about y over one second.
        /// </summary>
        private void Start()
        {
            // Without a Button on the object, GetComponent returns null and this call throws.
            gameObject.GetComponent<Button>().onClick.AddListener(ShowUIMaze_CardAddBase);
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            iTween.RotateFrom(gameObject, new Vector3(0, 90, 0), 1);
        }

        public void ShowUIMaze_CardAddBase()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            // The new CardData carries only the instance id and the config id; its other fields
            // keep their defaults.
            CardData cardData = new CardData();
            cardData.CardId = GetComponent<CardItem>().Uid;
            cardData.CardCfgId = GetComponent<CardItem>().CardCfgId;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                new KeyValuesUpdate("CardAddBase",cardData));

        }
    }

    /// <summary>
    /// Same as TouchCardAddBase but for the bless panel; it sends CardAddBless, which makes the
    /// main city form show the base panel next.
    /// </summary>
    public class TouchCardAddBless : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(2, 2, 2);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        private void Start()
        {
            gameObject.GetComponent<Button>().onClick.AddListener(ShowUIMaze_CardAddBless);
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            iTween.RotateFrom(gameObject, new Vector3(0, 90, 0), 1);
        }

        public void ShowUIMaze_CardAddBless()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            CardData cardData = new CardData();
            cardData.CardId = GetComponent<CardItem>().Uid;
            cardData.CardCfgId = GetComponent<CardItem>().CardCfgId;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                new KeyValuesUpdate("CardAddBless",cardData));

        }
    }

    /// <summary>
    /// Gold reward card; its amount comes from ShowAddGold, not from CardItem.
    /// </summary>
    public class TouchCardAddGold : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        public Text Num;
        private int addGold;

        public void OnPointerEnter(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(2, 2, 2);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        private void Start()
        {
            gameObject.GetComponent<Button>().onClick.AddListener(ShowUIMaze_CardSelet);
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            iTween.RotateFrom(gameObject, new Vector3(0, 90, 0), 1);
        }

        /// <summary>
        /// Must be called before the click, or the message carries 0; the label shows the same
        /// number.
        /// </summary>
        public void ShowAddGold(int _addGold)
        {
            addGold = _addGold;
            Num.text = _addGold.ToString();
        }

        /// <summary>
        /// Closes UISeletCards first, then sends the gold amount under key "4" on MazeEvenCall.
        /// </summary>
        private void ShowUIMaze_CardSelet()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            Game.C_UI.CloseUIForms("UISeletCards");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall,
                new KeyValuesUpdate("4",addGold));

        }
    }

    /// <summary>
    /// Card to upgrade; it uses a hover scale of 1.2 and a rest scale of one, with no spin-in.
    /// </summary>
    public class TouchCardChange : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameObject.transform.localScale = Vector3.one;
        }

        private void Start()
        {
            gameObject.GetComponent<Button>().onClick.AddListener(ShowUIMaze_CardChange);
        }

        public void ShowUIMaze_CardChange()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            // The form is shown first, and then CardChangeShow carries the card with its bless.
            Game.C_UI.ShowUIForms("UIMaze_CardUp");
            CardData cardData=new CardData();
            cardData.CardId = GetComponent<CardItem>().Uid;
            cardData.CardCfgId = GetComponent<CardItem>().CardCfgId;
            cardData.Bless = GetComponent<CardItem>().bless;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpShow,
                new KeyValuesUpdate("CardChangeShow",cardData));
        }
    }

    /// <summary>
    /// Same flow as TouchCardChange, but it sends CardCopyShow.
    /// </summary>
    public class TouchCardCopy : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameObject.transform.localScale = Vector3.one;
        }

        private void Start()
        {
            gameObject.GetComponent<Button>().onClick.AddListener(ShowUIMaze_CardCopy);
        }

        public void ShowUIMaze_CardCopy()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            Game.C_UI.ShowUIForms("UIMaze_CardUp");
            CardData cardData = new CardData();
            cardData.CardId = GetComponent<CardItem>().Uid;
            cardData.CardCfgId = GetComponent<CardItem>().CardCfgId;
            cardData.Bless = GetComponent<CardItem>().bless;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpShow,
                new KeyValuesUpdate("CardCopyShow",cardData));
        }
    }

    public class TouchCardFrist : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        /// <summary>
        /// Set on the prefab and copied into CardData.Frist, which is the only field that differs
        /// from the change and copy cards.
        /// </summary>
        public int type;

        public void OnPointerEnter(PointerEventData eventData)
        {
            gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameObject.transform.localScale = Vector3.one;
        }

        private void Start()
        {
            gameObject.GetComponent<Button>().onClick.AddListener(ShowUIMaze_CardFrist);
        }

        public void ShowUIMaze_CardFrist()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            Game.C_UI.ShowUIForms("UIMaze_CardUp");
            CardData cardData = new CardData();
            cardData.CardId = GetComponent<CardItem>().Uid;
            cardData.CardCfgId = GetComponent<CardItem>().CardCfgId;
            cardData.Frist = type;
            cardData.Bless = GetComponent<CardItem>().bless;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpShow,
                new KeyValuesUpdate("CardFristShow",cardData));
        }
    }
}
