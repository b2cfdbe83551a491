/*
 * Contract for getting, setting and deleting preference values, one at a time or as a list. The
 * get methods return void, so any result must come back through the PreferenceValue objects passed
 * in.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    public interface ISettingsHelper
    {
        void GetSetting(PreferenceValue preference);
        void GetSettings(List<PreferenceValue> preferences);
        void SetSetting(PreferenceValue preference);
        void SetSettings(List<PreferenceValue> preferences);
        void DeleteSetting(PreferenceValue preference);
        void DeleteSettings(List<PreferenceValue> preferences);
    }
}
