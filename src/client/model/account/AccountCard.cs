/*
 * An owned copy of a card: ObjectID identifies the copy, CardCode its card-table row.
 */
namespace com.quaretra.project.client.model.account
{
    public class AccountCard
    {
        public long ObjectID;
        public short CardCode;
    }
}
