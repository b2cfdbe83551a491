using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    using Norvavo.Superbill.BrokerServer.Definition;

    /// <summary>
    /// Note: For any method that calls the server more than once, this code will not update any value in the 
    /// PreferenceValue list if the server calls are not all successful.  This is to enforce an all-or-nothing 
    /// policy for the list.  Since multiple calls are never made to the database if there is to be a transaction 
    /// list, this policy will also be reinforced for that side as well.
    /// </summary>
    class RemoteSettingsHelper : ISettingsHelper
    {
        /// <summary>
        /// DataTable.Select filter strings. Quoted values are escaped by EscapeFilterValue, while
        /// the ids are integers formatted straight in.
        /// </summary>
        private const string _SettingDataUserFormat = "PreferenceType = '{0}' AND Section = '{1}' AND KeyName='{2}' AND UserId = '{3}' AND PracticeId IS NULL";
        private const string _SettingDataPracticeUserFormat = "PreferenceType = '{0}' AND Section = '{1}' AND KeyName='{2}' AND UserId = '{3}' AND PracticeId = '{4}'";
        private const string _SettingDataPracticeFormat = "PreferenceType = '{0}' AND Section = '{1}' AND KeyName='{2}' AND UserId IS NULL AND PracticeId = '{3}'";
        private const string _SettingDataCustomerFormat = "PreferenceType = '{0}' AND Section = '{1}' AND KeyName='{2}' AND UserId IS NULL AND PracticeId IS NULL";

        #region ISettingsHelper interface implementations

        public void GetSetting(PreferenceValue preference)
        {
            this.GetSettings(this.GetPreferenceList(preference));
        }

        /// <summary>
        /// This method only updates data with a server call if the Db is successful in returning data
        /// </summary>
        public void GetSettings(List<PreferenceValue> preferences)
        {
            DataSet data;

            data = this.GetSettingsData(preferences);
            this.UpdatePreferencesFromDatabase(data, preferences, false);
        }

        public void SetSetting(PreferenceValue preference)
        {
            this.SetSettings(this.GetPreferenceList(preference));
        }

        public void SetSettings(List<PreferenceValue> preferences)
        {
            DataSet data;

            data = this.SetSettingsData(preferences);
            this.UpdatePreferencesFromDatabase(data, preferences, true);
        }

        public void DeleteSetting(PreferenceValue preference)
        {
            this.DeleteSettings(this.GetPreferenceList(preference));
        }

        public void DeleteSettings(List<PreferenceValue> preferences)
        {
            this.DeleteSettingsData(preferences);
        }
        #endregion

        /// <summary>
        /// If more than one preference is passed, this method will match caching Guids from the server with the preference passed
        /// to get the original list with the correct preference overwritten if it is newer than what was cached.
        /// </summary>
        private void UpdatePreferencesFromDatabase(DataSet data, List<PreferenceValue> preferences, bool setPreferences)
        {
            // A null DataSet, from a failed call or a set with nothing updated, leaves every
            // preference untouched.
            if (data != null)
            {
                if (data.Tables.Count > 0)
                {
                    // Assumes the response holds a table named "Preference" whenever any table is
                    // present.
                    DataTable table = data.Tables["Preference"];
                    DataRow[] rows;
                    string cacheID = "";

                    foreach (PreferenceValue preference in preferences)
                    {
                        //datarows will be an array of length 0,1, or 2.  0 or 1 indicate just the db cacheID and a value
                        //if datarows.Length > 0
                        rows = table.Select(this.CreateSelectQuery(preference));
                        if (rows.Length > 0)
                        {
                            cacheID = Convert.ToString(rows[0]["CacheGuid"]);

                            //determine if a db value should be used or not based on if the cacheID was sent with the request
                            //the server only sends the value down if the cacheID sent with the request is outdated or null
                            if (cacheID == "")
                            {
                                //server sent down a value because cache guid sent with request was null
                                //not possible to determine if the value is old or new so always overwrite
                                preference.SetValue(Convert.ToString(rows[0]["PreferenceValue"]));
                            }
                            else if (cacheID != preference.CacheId)
                            {
                                //value sent back form server with a cacheGuid.
                                //determine if the cacheID sent with preference object is different from the cacheGuid sent back by the server
                                if (setPreferences == false)
                                {
                                    //if set preferences is false we know that this is from a GetSettings() call so the server value is always new
                                    preference.SetValue(Convert.ToString(rows[0]["PreferenceValue"]));
                                }

                                //store the new cacheID on the preferences with the new value
                                preference.CacheId = cacheID;
                                preference.CacheIdUpdated = true;
                            }
                            else    //no value sent, cacheId like it should be, no call to SetValue()
                            {
                                preference.CacheIdUpdated = false;
                            }
                        }
                    }
                }
            }
        }
        private List<PreferenceValue> GetPreferenceList(PreferenceValue preference)
        {
            return new List<PreferenceValue>() { preference };
        }

        private string CreateSelectQuery(PreferenceValue preference)
        {
            string query = "";
            // Quotes are doubled, so for example O'Neil becomes O''Neil inside the filter literal.
            string section = EscapeFilterValue(preference.Section);
            string key = EscapeFilterValue(preference.Key);

            // Default has no case here, so its query stays empty. ValidatePreference keeps Default
            // from reaching the remote path.
            switch (preference.Type)
            {
                case PreferenceType.Customer:
                    query = String.Format(_SettingDataCustomerFormat, preference.Type, section, key);
                    break;
                case PreferenceType.Practice:
                    query = String.Format(_SettingDataPracticeFormat, preference.Type, section, key, preference.PracticeId);
                    break;
                case PreferenceType.User:
                    query = String.Format(_SettingDataUserFormat, preference.Type, section, key, preference.UserId);
                    break;
                case PreferenceType.UserOnPractice:
                    query = String.Format(_SettingDataPracticeUserFormat, preference.Type, section, key, preference.UserId, preference.PracticeId);
                    break;
            }

            return query;
        }

        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void DeleteSettingsData(List<PreferenceValue> preferences)
        {
            UpdateServiceResponse response;

            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                ILookupBroker broker = BrokerFactory.GetLookupBroker();
                response = broker.DeleteSettings(preferences);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        private DataSet GetSettingsData(List<PreferenceValue> preferences)
        {
            DataSet data = null;
            List<PreferenceValue> preferencesClone = new List<PreferenceValue>();

            foreach (PreferenceValue preference in preferences)
            {
                // The server receives copies, so the broker call cannot alter the caller's
                // preferences. Only UpdatePreferencesFromDatabase applies results.
                preferencesClone.Add(new PreferenceValue(preference, false));
            }

            QueryServiceResponse response;

            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                ILookupBroker broker = BrokerFactory.GetLookupBroker();
                response = broker.GetSettings(preferencesClone);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);

                    // Errors are reported through ExceptionHandler and never rethrown. Callers see
                    // only a null DataSet.
                    return null;
                }

                data = response.Data;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return data;
        }

        private DataSet SetSettingsData(List<PreferenceValue> preferences)
        {
            DataSet data = null;
            List<PreferenceValue> preferencesToSend = new List<PreferenceValue>();

            foreach (PreferenceValue preference in preferences)
            {
                // Only preferences whose value changed are sent. If none changed, no server call
                // is made and no cache ids are refreshed.
                if (preference.ValueUpdated == true)
                {
                    preferencesToSend.Add(preference);
                }
            }

            // If there are no values that have been updated at the preference Value level
            // then simply return null since we do not need to send anything!
            if (preferencesToSend.Count == 0)
            {
                return data;
            }


            QueryServiceResponse response;

            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                ILookupBroker broker = BrokerFactory.GetLookupBroker();
                response = broker.SetSettings(preferencesToSend);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                data = response.Data;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return data;
        }
    }
}
