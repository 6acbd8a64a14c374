/*
 * Lets the player pick a group before choosing a card from a select-card entry. Start keeps the
 * groups that have at least one artist with a profile image, sorts them and records which groups
 * occur in the entry's card list; the popup enables the buttons of those groups only. Emblem
 * textures for every listed group are preloaded behind the loading indicator before the group
 * popup opens. Clicking a group hides this popup and opens SelectCardAssist for that group, whose
 * exit flag decides whether this popup closes with the card flow's success or is shown again. When
 * the group popup closes, the list is dropped and Complete reports isOk to the stored callback
 * once.
 */
using System;
using Ext.Unity3D;
using Ext.Unity3D.Cdn.WWWFile;
using System.Collections.Generic;

using com.quaretra.project.client;
using com.quaretra.project.app.control;
using com.quaretra.project.app.control.contents;
using com.quaretra.project.app.view;
using com.quaretra.project.app.view.pool;
using com.quaretra.project.app.view.popup;
using Ext.Unity3D.Sample;
using UnityEngine.UI;
using com.quaretra.project.app.view.sub;

namespace com.quaretra.project.app.scene
{
    public class SelectGroupAssist
    {
        public delegate void CompleteCallback(bool isOk);

        private SelectGroupAssist.CompleteCallback completeCallback = null;

        public static void Open(long messageID, int selectCardCode, CompleteCallback callback = null)
        {
            if (Instance == null)
                Instance = new SelectGroupAssist();

            Instance.Start(messageID, selectCardCode, callback);
        }

        public static void Close()
        {
            Instance = null;
        }

        static SelectGroupAssist Instance = null;

        private SelectCardControl.Data selectCardData;

        private List<GroupControl.Data> groupDataList;
        /// <summary>
        /// Used as a set of group codes; the stored value is always 1.
        /// </summary>
        private Dictionary<short, int> activeGroupList;

        private void Complete(bool isOk)
        {
            this.completeCallback?.Invoke(isOk);

            this.completeCallback = null;
        }

        private void Start(long messageID, int selectCardCode, CompleteCallback callback)
        {
            this.completeCallback = callback;

            ChangeGroupPopup.Params popupParams = new ChangeGroupPopup.Params();

            popupParams.icon = LocaleControl.GetString(180201001);
            popupParams.title = "CARD SELECT";
            popupParams.selectedIndex = -1;

            selectCardData = SelectCardControl.Find(selectCardCode);

            this.groupDataList = new List<GroupControl.Data>();

            // A group is kept as soon as one artist with a matching group code has a profile
            // image; the loop checks every artist for each group.
            foreach (var group in GroupControl.Map.Values)
            {
                bool exist = false;

                foreach (var artist in ArtistControl.Map.Values)
                {
                    // 얼굴 이미지가 있는 아티스트만
                    if (artist.GroupCode == group.Code && artist.IsProfileImage)
                    {
                        exist = true;
                        break;
                    }
                }

                if (exist)
                {
                    this.groupDataList.Add(group);
                }
            }

            this.activeGroupList = new Dictionary<short, int>();

            foreach (var card in selectCardData.CardList)
            {
                // A group shared by several cards is added once.
                if (!this.activeGroupList.ContainsKey(card.GroupCode))
                {
                    this.activeGroupList.Add(card.GroupCode, 1);
                }
            }

            // Sorting uses GroupControl.Data's default ordering and must happen before the popup
            // opens, because item and click indices both index this sorted list.
            groupDataList.Sort();

            popupParams.itemCount = this.groupDataList.Count;

            popupParams.createItemCallback = (pop, index, item) =>
            {
                var profileView = item.FindComponent<Profile>("Profile/Profile");

                if (profileView != null)
                {
                    var data = this.groupDataList[index];

                    profileView.UpdateFace(data.EmblemImagePath);
                    profileView.UpdateProfileName(data.ProfileGroupName);

                    var button = item.FindComponent<Button>(null);
                    // Groups with no card in the entry are still listed but cannot be clicked; the
                    // button is set only when the profile view is found.
                    button.enabled = this.activeGroupList.ContainsKey(this.groupDataList[index].Code);
                }
            };

            popupParams.groupClickedCallback = (pop, index) =>
            {
                // Hidden rather than closed, so it can be shown again if the card flow returns
                // without exiting.
                pop.Hide();

                SelectCardAssist.Open(
                    messageID,
                    this.groupDataList[index].Code,
                    selectCardCode,
                    (exit, success) =>
                {
                    // On exit the popup closes carrying the card flow's success; otherwise, after
                    // a cancel or a failed request, it is shown again.
                    if (exit == true)
                    {
                        pop.IsOK = success;
                        pop.Close();
                    }
                    else
                    {
                        pop.Show();
                    }
                });
            };

            // Includes emblems of groups whose buttons will be disabled, since every listed group
            // shows its emblem.
            var downloads = new List<DownloadPath>();

            foreach (var data in this.groupDataList)
            {
                downloads.Add(data.EmblemImagePath);
            }

            LoadingIndicator.Active();

            AssetControl.PreloadTexture(
                downloads,
                () =>
                {
                    LoadingIndicator.Complete();

                    Popup.Open(
                        "Custom/Popup_SelectCard_Group",
                        popupParams,
                        (pop, btn) =>
                        {
                            // Dropped before Complete; the item and click callbacks index this
                            // list and can no longer run once it is null.
                            this.groupDataList = null;
                            this.Complete(isOk: btn.isOk);
                        }
                        );
                }
                );
        }
    }
}
