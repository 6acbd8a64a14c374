/*
 * Keeps one shared instance: Open creates it once, and Start replaces its callback and card list
 * on each call. Start filters the gift's cards to the group, preloads their large images under the
 * loading indicator, then opens the card list popup. A click hides the list and opens the detail
 * step, whose answer either closes the list or shows it again. Closing the list reports once
 * through the stored callback, which is then cleared.
 */
using System.Collections.Generic;
using Ext.Unity3D;
using Ext.Unity3D.Cdn.WWWFile;

using com.quaretra.project.app.control;
using com.quaretra.project.app.control.based;
using com.quaretra.project.app.view;
using com.quaretra.project.app.view.popup;
using com.quaretra.project.client.model.based.card;
using Ext.Unity3D.Sample;

namespace com.quaretra.project.app.scene
{
    /// <summary>
    /// Shows the cards of one group in a select-card gift and passes the chosen card on to the
    /// detail step.
    /// </summary>
    public class SelectCardAssist
    {
        public delegate void CompleteCallback(bool exit, bool success);

        /// <summary>
        /// Cleared after the first report, so a second Complete calls nothing.
        /// </summary>
        private SelectCardAssist.CompleteCallback completeCallback = null;

        public static void Open(long messageID, short groupCode, int selectCardCode, CompleteCallback callback = null)
        {
            // A later Open before the list closes overwrites the callback and the card list that
            // the open list's closures read through this.
            if (Instance == null)
                Instance = new SelectCardAssist();

            Instance.Start(messageID, groupCode, selectCardCode, callback);
        }

        public static void Close()
        {
            // Only drops the instance; open popups stay open.
            Instance = null;
        }

        static SelectCardAssist Instance = null;

        private List<CardControl.Data> cardDataList;

        private void Complete(bool exit, bool success)
        {
            this.completeCallback?.Invoke(exit, success);

            this.completeCallback = null;
        }

        private void Start(long messageID, short groupCode, int selectCardCode, CompleteCallback callback)
        {
            this.completeCallback = callback;

            ChangeGroupPopup.Params popupParams = new ChangeGroupPopup.Params();

            popupParams.icon = LocaleControl.GetString(180201001);
            popupParams.title = "CARD SELECT";
            popupParams.selectedIndex = -1;

            var selectCardData = SelectCardControl.Find(selectCardCode);
            // The table's grade number is cast, e.g. 2 gives EPIC; an unknown select-card code
            // throws here.
            var grade = (CardGrade)selectCardData.Grade;

            // Keeps table order, and the popup item at index i shows cardDataList[i].
            this.cardDataList = selectCardData.CardList.FindAll(card => card.GroupCode == groupCode);

            popupParams.itemCount = this.cardDataList.Count;

            popupParams.createItemCallback = (pop, index, item) =>
            {
                // This path matches the Card/CardLarge objects that LayoutPopup.AddCard makes.
                var cardView = item.FindComponent<CardLargeView>("Card/CardLarge");
                cardView.Refresh(ViewControl.SetCardLarge(this.cardDataList[index], grade, selectCardData.Level));
            };

            popupParams.groupClickedCallback = (pop, index) =>
            {
                // Hidden, not closed, so the list stays in Popup.Opened and can be shown again.
                pop.Hide();

                SelectCardDetailAssist.Open(messageID, selectCardCode, this.cardDataList[index].Code, (exit, success) =>
                {
                    if (exit == true)
                    {
                        // Close without a Result copies IsOK into the result that the close
                        // callback below receives.
                        pop.IsOK = success;
                        pop.Close();
                    }
                    else
                    {
                        pop.Show();
                    }
                });
            };

            var downloads = new List<DownloadPath>();

            foreach (var data in this.cardDataList)
            {
                ViewControl.ExtractLargeImagePath(downloads, data, grade);
            }

            LoadingIndicator.Active();

            AssetControl.PreloadTexture(downloads, () =>
            {
                LoadingIndicator.Complete();

                Popup.Open("Custom/Popup_SelectCard_Card", popupParams, (pop, btn) =>
                {
                    // isOk is set only by the detail step ending with exit, which always
                    // succeeds; the list's own close button reports (false, false).
                    this.cardDataList = null;
                    this.Complete(exit: btn.isOk, success: btn.isOk);
                });
            });
        }
    }
}
