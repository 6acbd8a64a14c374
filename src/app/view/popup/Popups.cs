/*
 * Builds the select-card popups: LayoutPopup's helpers add text, button and card-view children,
 * and each popup's OnOpen turns its Params into that layout. PopupPath ties the path strings given
 * to Popup.Open to these classes, so ChangeGroupPopup serves both the group list and the card
 * list. The order of the AddButton calls fixes each button's index in GetComponentsInChildren,
 * which is how buttons are pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ext.Unity3D.Sample;

using com.quaretra.project.app.view.pool;
using com.quaretra.project.app.view.sub;

namespace com.quaretra.project.app.view.popup
{
    /// <summary>There are no prefabs: each popup builds its layout in code.</summary>
    public abstract class LayoutPopup : Popup
    {
        protected void AddText(string text)
        {
            new GameObject("Text", this.gameObject).AddComponent<Text>().text = text;
        }

        protected GameObject AddButton(string text, Action onClick)
        {
            var button = new GameObject("Button", this.gameObject);
            // The Text on the same object is the label; a null label prints nothing.
            button.AddComponent<Button>().onClick = onClick;
            button.AddComponent<Text>().text = text;
            return button;
        }

        protected CardLargeView AddCard(GameObject item)
        {
            // Nested as Card/CardLarge under the item so FindComponent can reach it by that path.
            return new GameObject("CardLarge", new GameObject("Card", item)).AddComponent<CardLargeView>();
        }
    }

    /// <summary>A list to pick a group or a card from: each item holds a profile and a card.</summary>
    [PopupPath("Custom/Popup_SelectCard_Group", "Custom/Popup_SelectCard_Card")]
    public class ChangeGroupPopup : LayoutPopup
    {
        public class Params
        {
            public string icon;
            public string title;
            public int selectedIndex;
            public int itemCount;
            public Action<Popup, int, GameObject> createItemCallback;
            public Action<Popup, int> groupClickedCallback;
        }

        protected override void OnOpen(object param)
        {
            // A Params of another type makes this cast throw.
            var p = (Params)param;

            this.AddText(p.icon);
            this.AddText(p.title);

            for (int i = 0; i < p.itemCount; i++)
            {
                // A for loop shares one i across iterations, so each closure needs its own copy or
                // every item would report itemCount.
                int index = i;
                // Item buttons take indices 0 to itemCount-1 and CLOSE comes last, e.g. four cards
                // put CLOSE at 4.
                var item = this.AddButton(null, () => p.groupClickedCallback(this, index));
                new GameObject("Profile", new GameObject("Profile", item)).AddComponent<Profile>();
                this.AddCard(item);
                p.createItemCallback(this, index, item);
            }

            // Leaves IsOK as it is, so the close result carries false unless something set it.
            this.AddButton("CLOSE", () => this.Close());
        }
    }

    [PopupPath("Custom/Popup_SelectCard_Detail")]
    public class SelectCardDetailPopup : LayoutPopup
    {
        public class Params
        {
            public string icon;
            public string title;
            public string btnOkText;
            public string btnCancelText;
            public Action<Popup, GameObject> createItemCallback;
        }

        protected override void OnOpen(object param)
        {
            var p = (Params)param;

            this.AddText(p.icon);
            this.AddText(p.title);

            var item = new GameObject("Item", this.gameObject);
            this.AddCard(item);
            p.createItemCallback(this, item);

            // OK is button 0 and sets IsOK before closing; Cancel, button 1, closes with IsOK
            // unchanged.
            this.AddButton(p.btnOkText, () =>
            {
                this.IsOK = true;
                this.Close();
            });
            this.AddButton(p.btnCancelText, () => this.Close());
        }
    }

    /// <summary>OK and Equip both close it with a Result.</summary>
    [PopupPath("Custom/Popup_Card_Get")]
    public class CardGetPopup : LayoutPopup
    {
        public enum TYPE
        {
            One
        }

        /// <summary>
        /// Hides Popup.Result by name only: it still derives from it, so Close accepts it, and
        /// receivers cast to read isEquip.
        /// </summary>
        public new class Result : Popup.Result
        {
            public bool isEquip;
        }

        public class Params
        {
            public string icon;
            public string title;
            public string btnOkText;
            public string btnNextText;
            public string btnEquipText;
            public string touchText;
            public string openNormalSound;
            public string openPremiumSound;
            public string receiveWindSound;
            public string cardReceiveSound;
            public string equipSound;
            public List<CardLargeView.Params> itemParams;
            public int itemSpriteIndex;
            public TYPE itemType;
            public bool autoEquip;
            public OpenCardOneView.STATE state;
        }

        protected override void OnOpen(object param)
        {
            var p = (Params)param;

            this.AddText(p.icon);
            this.AddText(p.title);

            foreach (var itemParams in p.itemParams)
                this.AddCard(new GameObject("Item", this.gameObject)).Refresh(itemParams);

            // OK is button 0 and Equip button 1; passing a Result means IsOK is not read.
            this.AddButton(p.btnOkText, () => this.Close(new Result { isOk = true }));
            this.AddButton(p.btnEquipText, () => this.Close(new Result { isOk = true, isEquip = true }));
        }
    }
}
