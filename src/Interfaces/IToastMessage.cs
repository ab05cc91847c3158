/*
 * Shows long or short toast messages and hides the current one.
 */
namespace ObriVan.Interfaces {
    public interface IToastMessage {
        void LongAlert(string message);

        void ShortAlert(string message);

        void HideToast();
    }
}
