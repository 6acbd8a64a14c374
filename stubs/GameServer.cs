// Stand-in for the game server, which is not rebuilt: an in-process account holding the gift
// messages and owned cards, answering a claim and an equip at once.
using System.Collections.Generic;
using com.quaretra.project.app.control;
using com.quaretra.project.client;
using com.quaretra.project.client.model.account;
using com.quaretra.project.client.model.type;

namespace com.quaretra.project.server
{
    public static class GameServer
    {
        public class Message
        {
            public int selectCardCode;
            public MessageStatus status;
        }

        public static Dictionary<long, Message> Messages = new Dictionary<long, Message>();
        public static List<AccountCard> Cards = new List<AccountCard>();

        public static API_RESULT TakeAttachedCard(long messageID, short cardCode, out AccountCard card)
        {
            card = null;
            Message message;
            if (!Messages.TryGetValue(messageID, out message) || message.status != MessageStatus.UNCONFIRMED)
                return API_RESULT.INVALID_MESSAGE;
            if (!SelectCardControl.Find(message.selectCardCode).CardList.Exists(c => c.Code == cardCode))
                return API_RESULT.INVALID_CARD;

            message.status = MessageStatus.OPENED;
            card = new AccountCard { ObjectID = Cards.Count + 1, CardCode = cardCode };
            Cards.Add(card);
            return API_RESULT.SUCCESS;
        }

        public static API_RESULT Equip(long objectID)
        {
            return Cards.Exists(c => c.ObjectID == objectID) ? API_RESULT.SUCCESS : API_RESULT.NOT_OWNED_CARD;
        }
    }
}
