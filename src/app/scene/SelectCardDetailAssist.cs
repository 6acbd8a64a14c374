/*
 * Shows the detail popup for one card offered by a select-card entry and, on confirmation, asks
 * the server to take that card from a message attachment, then shows a card-get popup. Open reuses
 * or creates one static instance and calls Start, which looks up both data records, preloads the
 * large card textures behind the loading indicator and then opens the detail popup. OK leads to
 * RequestSelectedCard, whose success path fills ProvideControl with the received items and opens
 * OpenCardGetPopup; its equip button may equip the new card. The cancel, failed-request and
 * card-get paths each end in Complete, which fires the stored callback once and then clears it.
 */
using UnityEngine;
using System.Collections.Generic;

using Ext.Unity3D;
using Ext.Unity3D.Cdn.WWWFile;

using com.quaretra.project.client;
using com.quaretra.project.app.view;
using com.quaretra.project.app.view.popup;
using com.quaretra.project.app.view.sub;
using com.quaretra.project.client.command;
using com.quaretra.project.client.model.account;
using com.quaretra.project.client.model.based.card;
using com.quaretra.project.app.control;
using com.quaretra.project.app.control.contents;
using com.quaretra.project.client.model.type;
using com.quaretra.project.app.control.based;
using Ext.Unity3D.Sample;

namespace com.quaretra.project.app.scene
{
    public class SelectCardDetailAssist
    {
        /// <summary>
        /// Exit true means the card flow is finished and the caller should close with the success
        /// value; exit false sends the caller back to its own popup, as SelectGroupAssist does by
        /// showing its group popup again.
        /// </summary>
        public delegate void CompleteCallback(bool exit, bool success);

        private SelectCardDetailAssist.CompleteCallback completeCallback = null;

        /// <summary>
        /// An existing instance is reused, so a second Open before Close replaces the message ID,
        /// both data records and the callback on that same object.
        /// </summary>
        public static void Open(long messageID, int selectCardCode, short cardCode, CompleteCallback callback = null)
        {
            if (Instance == null)
                Instance = new SelectCardDetailAssist();

            Instance.Start(messageID, selectCardCode, cardCode, callback);
        }

        /// <summary>
        /// Only the static reference is dropped; any popup already open and its pending callbacks
        /// keep running.
        /// </summary>
        public static void Close()
        {
            Instance = null;
        }

        static SelectCardDetailAssist Instance = null;
        /// <summary>
        /// Kept for RequestSelectedCard, which runs later from the popup's OK handler.
        /// </summary>
        private long messageID;

        private SelectCardControl.Data selectCardData;
        private CardControl.Data cardData;

        /// <summary>
        /// The callback is cleared after it runs, so any later Complete call on this instance does
        /// nothing.
        /// </summary>
        private void Complete(bool exit, bool success)
        {
            this.completeCallback?.Invoke(exit, success);

            this.completeCallback = null;
        }

        private void Start(long messageID, int selectCardCode, short cardCode, CompleteCallback callback)
        {
            this.completeCallback = callback;

            SelectCardDetailPopup.Params popupParam = new SelectCardDetailPopup.Params();

            popupParam.icon = LocaleControl.GetString(180201001);
            popupParam.title = "CARD SELECT";
            popupParam.btnOkText = "SELECT";
            popupParam.btnCancelText = "CANCEL";

            this.messageID = messageID;

            // Both records are dereferenced later without null checks, so the codes passed to Open
            // must resolve.
            selectCardData = SelectCardControl.Find(selectCardCode);
            cardData = CardControl.Find(cardCode);

            // The large card is built from this card's data but with the grade and level of the
            // select-card entry; the view is refreshed only if the item has a "Card/CardLarge"
            // child.
            popupParam.createItemCallback = (pop, item) =>
            {
                var card = ViewControl.SetCardLarge(this.cardData, (CardGrade)selectCardData.Grade, selectCardData.Level);

                var cardView = item.FindComponent<CardLargeView>("Card/CardLarge");
                if (cardView != null)
                {
                    cardView.Refresh(card);
                }
            };

            var downloads = new List<DownloadPath>();
            // Collects the image paths for this card at the entry's grade, so the popup opens with
            // its textures already loaded.
            ViewControl.ExtractLargeImagePath(downloads, cardData, (CardGrade)selectCardData.Grade);

            // The indicator stays up until the preload callback completes it, just before the
            // popup opens.
            LoadingIndicator.Active();

            AssetControl.PreloadTexture(
                downloads,
                () =>
                {
                    LoadingIndicator.Complete();

                    Popup.Open(
                        "Custom/Popup_SelectCard_Detail",
                        popupParam,
                        (pop, btn) =>
                        {
                            if (btn.isOk)
                            {
                                RequestSelectedCard(pop);
                            }
                            else
                            {
                                // Cancel reports no exit, so the caller shows its own popup again.
                                this.Complete(false, false);
                            }
                        }
                        );
                }
                );
        }

        void RequestSelectedCard(Popup pop)
        {
            LoadingIndicator.Active();

            MessageControl.TakeAttachedCard(
                this.messageID,
                cardData.Code,
                (result, items) =>
                {
                    // Completed before the result check, so the indicator is hidden on both
                    // failure and success.
                    LoadingIndicator.Complete();

                    // A failed request reports no exit, so the caller shows its own popup again.
                    if (result != API_RESULT.SUCCESS)
                    {
                        this.Complete(false, false);
                        return;
                    }

                    // Clearing first leaves only this request's items in ProvideControl.
                    ProvideControl.Clear();

                    ProvideControl.AddRewards(items, string.Empty);

                    // Rebuilt with the same grade and level as the detail popup, so both popups
                    // show the card the same way.
                    var card = ViewControl.SetCardLarge(this.cardData, (CardGrade)selectCardData.Grade, selectCardData.Level);

                    this.OpenCardGetPopup(card, items);
                }
                );
        }

        private void OpenCardGetPopup(CardLargeView.Params cardParams, List<ProvideControl.Data> provideList)
        {
            CardGetPopup.Params popupParams = new CardGetPopup.Params();

            popupParams.icon = LocaleControl.GetString(180201001);
            popupParams.title = "CARD SELECT";
            popupParams.btnOkText = LocaleControl.GetString(120104001);
            popupParams.btnNextText = LocaleControl.GetString(120104002);
            popupParams.btnEquipText = LocaleControl.GetString(120104003);
            popupParams.touchText = LocaleControl.GetString(120103001);
            popupParams.openNormalSound = AssetControl.SOUND_OPENNORMAL;
            popupParams.openPremiumSound = AssetControl.SOUND_OPENPREMIUM;
            popupParams.receiveWindSound = AssetControl.SOUND_RECIVEWIND;
            popupParams.cardReceiveSound = AssetControl.SOUND_CARDRECIEVE;
            popupParams.equipSound = AssetControl.SOUND_EQUIP;

            // One item with state Complete and autoEquip off: the popup presents a single card
            // that is already opened, and equipping is left to the button handler below.
            popupParams.itemParams = new List<CardLargeView.Params> { cardParams };
            popupParams.itemSpriteIndex = -1;
            popupParams.itemType = CardGetPopup.TYPE.One;
            popupParams.autoEquip = false;
            popupParams.state = OpenCardOneView.STATE.Complete;

            Popup.Open(
                "Custom/Popup_Card_Get",
                popupParams,
                (pop, btn) =>
                {
                    // The result is used without a null check, so this popup must hand back a
                    // CardGetPopup.Result.
                    var result = btn as CardGetPopup.Result;

                    if (result.isEquip == true)
                    {
                        InventoryControl.CardItem cardItem = null;
                        // The card to equip is the first card of the first provided item; with no
                        // items or no cards, nothing is equipped.
                        if (provideList.Count > 0)
                        {
                            var cards = provideList[0].ToCard();
                            if (cards.Count > 0)
                            {
                                cardItem = new InventoryControl.CardItem(cards[0]);
                            }
                        }

                        if (cardItem != null)
                        {
                            var eCard = InventoryControl.GetEquippedCard(this.cardData.ArtistCode);
                            // Equips only when the artist has no equipped card or the new
                            // StatSummary is strictly higher: equipped 120 and new 150 equips,
                            // while 150 against 150 does not.
                            if (eCard == null || (eCard != null && eCard.StatSummary < cardItem.StatSummary))
                            {
                                // The local group is updated only when the server call reports
                                // success and the card's group is found.
                                CardInventory.equip(
                                     (handle) =>
                                     {
                                         if(handle.isSucceed)
                                         {
                                             var group = InventoryControl.FindToGroupItem(this.cardData.GroupCode);
                                             if (group != null)
                                             {
                                                 group.EquipCard(cardItem);

                                                 TrackingControl.TrackEvent("04_flow", "cardEquip", "autoEquip", null, "quantity", 1L, null, 0L, null, 0L);
                                             }
                                         }
                                     },
                                     cardItem.ObjectID
                                     );
                            }
                        }

                    }

                    // Runs as soon as the equip request is sent, not after its reply, so the
                    // caller may close while equipping is still pending.
                    this.Complete(exit: true, success: true);
                },
                null);
        }
    }
}
