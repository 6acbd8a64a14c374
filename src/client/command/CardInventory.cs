/*
 * Equips an owned card through GameServer by object ID; the handler, run before equip returns,
 * gets isSucceed true only on SUCCESS.
 */
using System;
using com.quaretra.project.server;

namespace com.quaretra.project.client.command
{
    public static class CardInventory
    {
        public class Handle
        {
            public bool isSucceed;
        }

        public static void equip(Action<Handle> handler, long objectID)
        {
            var handle = new Handle();
            handle.isSucceed = GameServer.Equip(objectID) == API_RESULT.SUCCESS;
            handler(handle);
        }
    }
}
