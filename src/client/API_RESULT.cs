/*
 * Server call results; callers check for SUCCESS (zero) and treat every other code as failure.
 */
namespace com.quaretra.project.client
{
    public enum API_RESULT
    {
        SUCCESS = 0,
        INVALID_MESSAGE = 1,
        INVALID_CARD = 2,
        NOT_OWNED_CARD = 3
    }
}
