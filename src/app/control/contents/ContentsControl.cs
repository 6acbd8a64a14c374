/*
 * Claims a card attached to a gift message through GameServer and wraps it as reward data, keeps
 * the shared reward list, and records which card is equipped for each artist within each group.
 * CardItem reads the card table to get the artist and a stat sum for an owned card.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using com.quaretra.project.app.control.based;
using com.quaretra.project.client;
using com.quaretra.project.client.model.account;
using com.quaretra.project.server;

namespace com.quaretra.project.app.control.contents
{
    public static class MessageControl
    {
        /// <summary>
        /// The server call answers at once, so the callback runs before this returns; on any
        /// failure it gets the code and an empty list.
        /// </summary>
        public static void TakeAttachedCard(long messageID, short cardCode, Action<API_RESULT, List<ProvideControl.Data>> callback)
        {
            AccountCard card;
            var result = GameServer.TakeAttachedCard(messageID, cardCode, out card);

            var items = new List<ProvideControl.Data>();
            if (result == API_RESULT.SUCCESS)
                items.Add(new ProvideControl.Data { card = card });

            callback(result, items);
        }
    }

    public static class ProvideControl
    {
        public class Data
        {
            public AccountCard card;

            public List<AccountCard> ToCard()
            {
                return new List<AccountCard> { this.card };
            }
        }

        /// <summary>
        /// Shared across calls; AddRewards appends and only Clear empties it.
        /// </summary>
        public static List<Data> Rewards = new List<Data>();

        public static void Clear()
        {
            Rewards.Clear();
        }

        public static void AddRewards(List<Data> items, string message)
        {
            Rewards.AddRange(items);
        }
    }

    public static class InventoryControl
    {
        public class CardItem
        {
            public long ObjectID;
            public short ArtistCode;
            public int StatSummary;

            public CardItem(AccountCard card)
            {
                // An unknown card code gives null here, so the next lines throw
                // NullReferenceException.
                var data = CardControl.Find(card.CardCode);

                this.ObjectID = card.ObjectID;
                this.ArtistCode = data.ArtistCode;
                // Stats [5, 7] give 12.
                this.StatSummary = data.Stats.Sum();
            }
        }

        public class GroupItem
        {
            public Dictionary<short, CardItem> EquippedCards = new Dictionary<short, CardItem>();

            public void EquipCard(CardItem card)
            {
                // One card per artist per group: equipping another card of the same artist
                // replaces it.
                this.EquippedCards[card.ArtistCode] = card;
            }
        }

        public static Dictionary<short, GroupItem> Groups = new Dictionary<short, GroupItem>();

        public static CardItem GetEquippedCard(short artistCode)
        {
            // Checks groups in dictionary order and returns the first match, or null.
            foreach (var group in Groups.Values)
            {
                CardItem card;
                if (group.EquippedCards.TryGetValue(artistCode, out card))
                    return card;
            }
            return null;
        }

        /// <summary>Each group of the table has an item, made on first use.</summary>
        public static GroupItem FindToGroupItem(short groupCode)
        {
            // A code absent from the group table adds nothing and returns null.
            if (!Groups.ContainsKey(groupCode) && GroupControl.Map.ContainsKey(groupCode))
                Groups.Add(groupCode, new GroupItem());

            return Groups.GetValueOrDefault(groupCode);
        }
    }
}
