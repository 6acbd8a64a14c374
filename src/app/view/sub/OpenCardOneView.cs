/*
 * Declares the STATE enum that CardGetPopup.Params carries; Complete is its only value.
 */
namespace com.quaretra.project.app.view.sub
{
    public class OpenCardOneView
    {
        public enum STATE
        {
            Complete
        }
    }
}
