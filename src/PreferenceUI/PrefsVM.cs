using MTCommon;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// A preferences page: LoadSettings fills it from the stored settings, SaveChanges stores it.
    /// </summary>
    public abstract class PrefsVM : NotifyPropertyChangedBase
    {
        public abstract void LoadSettings();

        public abstract void SaveChanges();
    }
}
