// Stand-in for PixelCrushers.DialogueSystem.Localization: the current language code used for localized
// fields ("Title en" etc.); empty means the default fields.
namespace PixelCrushers.DialogueSystem
{
    public static class Localization
    {
        static string _language = string.Empty;

        public static string Language
        {
            get { return _language; }
            set { _language = value ?? string.Empty; }
        }
    }
}
