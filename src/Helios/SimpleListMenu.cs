using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Helios.Client.Isochrone
{
    /// <summary>
    /// Menu en liste : un élément par enfant du noeud, de son modèle d'élément, les uns sous les autres.
    /// Les éléments sont réutilisés d'un menu à l'autre (MenuItemStock) ; un élément est libre quand il n'a plus de donnée.
    /// </summary>
    public class SimpleListMenu : MonoBehaviour, IMenu<IsoListMenuStyle, IsoListMenuData>
    {
        protected static Dictionary<string, List<IMenu<InfosEnum, InfosEnum>>> MenuItemStock = new Dictionary<string, List<IMenu<InfosEnum, InfosEnum>>>();

        protected List<IMenu<InfosEnum, InfosEnum>> mCurrentItems = new List<IMenu<InfosEnum, InfosEnum>>();
        protected bool mItemCreated = false;

        public DataNode CurrentData { get; set; }
        public RectTransform RectTr { get; set; }
        public bool IsPopup { get { return false; } }
        public bool IsSelected { get; set; }

        public virtual void Init(DataNode pDesc, Transform pParent, Style pStyle)
        {
            CurrentData = pDesc;
            RectTr = GetComponent<RectTransform>();
            RectTr.SetParent(pParent, false);
            // Chaque modèle d'élément des enfants a sa réserve
            foreach (DataNode lChild in CurrentData.Children)
            {
                GetStock(lChild.Behaviour.MenuItemTemplate);
            }
        }

        protected virtual IEnumerator CreateAllItems()
        {
            mItemCreated = false;
            mCurrentItems.Clear();
            for (int i = 0; i < CurrentData.Children.Count; i++)
            {
                CreateItem(CurrentData.Children[i]);
                yield return null;
            }
            mItemCreated = true;
        }

        protected virtual IMenu<InfosEnum, InfosEnum> CreateItem(DataNode pNode)
        {
            string lTemplate = pNode.Behaviour.MenuItemTemplate;
            IMenu<InfosEnum, InfosEnum> lItem = GetStock(lTemplate).Find(i => i.CurrentData == null);
            if (lItem == null)
            {
                lItem = (IMenu<InfosEnum, InfosEnum>)Utils.CreateObjectWithInterface(lTemplate, typeof(IMenu<InfosEnum, InfosEnum>), out _);
                MenuItemStock[lTemplate].Add(lItem);
            }
            lItem.Init(pNode, RectTr, pNode.Behaviour.MenuItemStyle);
            // Un élément réutilisé peut garder l'action d'un autre menu : on la remplace par la sienne
            Button lButton = lItem.RectTr.GetComponent<Button>();
            if (lButton != null)
            {
                lButton.onClick.RemoveAllListeners();
                lButton.onClick.AddListener(() => BaseApplication.GetInstance().MenuMgr.NavigateTo(pNode));
            }
            // Placé sous la liste courante, qui peut changer pendant la vie du menu
            lItem.RectTr.SetParent(RectTr);
            lItem.RectTr.localScale = Vector3.one;
            mCurrentItems.Add(lItem);
            return lItem;
        }

        private static List<IMenu<InfosEnum, InfosEnum>> GetStock(string pTemplate)
        {
            if (!MenuItemStock.ContainsKey(pTemplate))
            {
                MenuItemStock.Add(pTemplate, new List<IMenu<InfosEnum, InfosEnum>>());
            }
            return MenuItemStock[pTemplate];
        }

        public IEnumerator OnOpen()
        {
            yield return StartCoroutine(CreateAllItems());
            for (int i = 0; i < mCurrentItems.Count; i++)
            {
                StartCoroutine(mCurrentItems[i].OnOpen());
            }
        }

        public IEnumerator OnClose()
        {
            // Les éléments retournent à la réserve, libres, avant que le menu soit détruit
            for (int i = 0; i < mCurrentItems.Count; i++)
            {
                mCurrentItems[i].CurrentData = null;
                mCurrentItems[i].RectTr.SetParent(BaseApplication.GetInstance().MenuMgr.Trash);
            }
            mCurrentItems.Clear();
            yield return null;
            Destroy(gameObject);
        }

        public void Select(DataNode pNode)
        {
            IsSelected = true;
        }

        public void Deselect(DataNode pNode)
        {
            IsSelected = false;
        }
    }
}
