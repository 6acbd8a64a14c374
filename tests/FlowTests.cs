/*
 * Drives the select-card flow as a player would, pressing buttons by index on the topmost shown
 * popup and checking what the server, the reward list, the inventory and the callbacks end up
 * with. The constructor resets the static popup list and inventory groups, but server messages and
 * cards persist, so each test takes a fresh message ID and reads its own card as the last one
 * added.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Ext.Unity3D.Cdn.WWWFile;
using Ext.Unity3D.Sample;
using Xunit;

using com.quaretra.project.app.control.contents;
using com.quaretra.project.app.scene;
using com.quaretra.project.app.view;
using com.quaretra.project.app.view.pool;
using com.quaretra.project.server;

namespace com.quaretra.project.tests
{
    public class FlowTests
    {
        /// <summary>
        /// Static so IDs stay unique across the instances xUnit creates per test; a repeated key
        /// would make Messages.Add throw.
        /// </summary>
        static long lastMessageID;

        (bool, bool)? reported;

        public FlowTests()
        {
            WWWFileLoader.Root = Path.Combine(AppContext.BaseDirectory, "cdn");
            Popup.Opened.Clear();
            InventoryControl.Groups.Clear();
        }

        static long NewMessage()
        {
            GameServer.Messages.Add(++lastMessageID, new GameServer.Message { selectCardCode = 1 });
            return lastMessageID;
        }

        static Popup Shown()
        {
            // The last active popup is the one on top.
            return Popup.Opened.Last(p => p.gameObject.activeSelf);
        }

        static void Press(int index)
        {
            // The index is 0-based, in button creation order.
            Shown().gameObject.GetComponentsInChildren<Button>()[index].Press();
        }

        void OpenDetail(long messageID, short cardCode)
        {
            SelectCardDetailAssist.Open(messageID, 1, cardCode, (exit, success) => this.reported = (exit, success));
        }

        /// <summary>
        /// Presses button 0 on the detail popup, then the given button on the popup that follows;
        /// the equip tests pass 1 and the refusal test passes 0.
        /// </summary>
        void Claim(long messageID, short cardCode, int button)
        {
            this.OpenDetail(messageID, cardCode);
            Press(0);
            Press(button);
        }

        static long EquippedOf(short artistCode)
        {
            // Throws KeyNotFoundException if nothing is equipped for the artist in group 1.
            return InventoryControl.FindToGroupItem(1).EquippedCards[artistCode].ObjectID;
        }

        [Fact]
        public void ClaimWithEquip_OwnsProvidesAndEquipsTheCard()
        {
            // A stale reward goes in first, so Assert.Single below proves the list held only the
            // claimed card.
            ProvideControl.Rewards.Add(new ProvideControl.Data());
            this.Claim(NewMessage(), 101, 1);

            Assert.Equal((true, true), this.reported);
            var owned = GameServer.Cards.Last();
            Assert.Equal(101, owned.CardCode);
            Assert.Same(owned, Assert.Single(ProvideControl.Rewards).card);
            Assert.Equal(owned.ObjectID, EquippedOf(11));
            Assert.Empty(Popup.Opened);
        }

        [Fact]
        public void Equip_ReplacesOnlyAWeakerCardOfTheArtist()
        {
            this.Claim(NewMessage(), 101, 1);
            var equipped = EquippedOf(11);

            this.Claim(NewMessage(), 102, 1);
            // Card 102 must leave the earlier card equipped for artist 11, while 104 below
            // replaces it.
            Assert.Equal(equipped, EquippedOf(11));

            this.Claim(NewMessage(), 104, 1);
            Assert.Equal(GameServer.Cards.Last().ObjectID, EquippedOf(11));
        }

        [Fact]
        public void RefusedClaim_ClearsTheIndicatorAndReportsNoExit()
        {
            var messageID = NewMessage();
            // The first claim sets the message to OPENED, so the second attempt is refused;
            // reported is reset so only that attempt is seen.
            this.Claim(messageID, 101, 0);
            this.reported = null;

            this.OpenDetail(messageID, 102);
            Press(0);

            Assert.False(LoadingIndicator.IsActive);
            Assert.Equal((false, false), this.reported);
            Assert.Empty(Popup.Opened);
        }

        [Fact]
        public void GroupAndCardLists_ShowWhatCanBePicked_AndEachStepBackShowsTheListBefore()
        {
            bool? isOk = null;
            SelectGroupAssist.Open(NewMessage(), 1, ok => isOk = ok);
            var groupList = Shown();
            var profiles = groupList.gameObject.GetComponentsInChildren<Profile>();

            Assert.Equal(new[] { "Aurora", "Comet", "Nova" }, profiles.Select(p => p.profileName));
            Assert.All(profiles, p => Assert.NotNull(p.face));
            // Three group items and then CLOSE; the second item is disabled, so pressing it below
            // leaves the same list shown.
            Assert.Equal(new[] { true, false, true, true }, groupList.gameObject.GetComponentsInChildren<Button>().Select(b => b.enabled));

            Press(1);
            Assert.Same(groupList, Shown());
            Press(2);

            var cardList = Shown();
            var cards = cardList.gameObject.GetComponentsInChildren<CardLargeView>();
            Assert.Equal(new short[] { 101, 102, 103, 104 }, cards.Select(v => v.data.card.Code));
            Assert.All(cards, v => Assert.NotNull(v.image));

            // Opens the first card's detail, then cancels it, which shows the card list again.
            Press(0);
            Press(1);
            Assert.Same(cardList, Shown());

            // Index 4 is CLOSE after four cards; leaving the card list returns to the group list
            // without ending the flow.
            Press(4);
            Assert.Same(groupList, Shown());
            Assert.Null(isOk);
        }

        [Fact]
        public void WholeChain_ClaimClosesTheListsAndReportsTrue()
        {
            bool? isOk = null;
            SelectGroupAssist.Open(NewMessage(), 1, ok => isOk = ok);
            // First group, first card, button 0 on the detail, then button 0 where the equip tests
            // press 1.
            Press(0);
            Press(0);
            Press(0);
            Press(0);

            Assert.True(isOk);
            Assert.Empty(Popup.Opened);
            Assert.Equal(201, GameServer.Cards.Last().CardCode);
            Assert.Empty(InventoryControl.FindToGroupItem(2).EquippedCards);
        }
    }
}
