/*
 * Builds PreferenceValue descriptors identified by section, key, type and storage kind. Most
 * getters create a fresh descriptor and load it at once through
 * UserPreferencesController.Preferences.GetSetting. The six encounter-detail descriptors are
 * created per practice without loading and kept 15 seconds in a static cache. Within that window
 * repeat callers receive the same instances.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Caching;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	public class UserPreferencesHelper
	{
		public static PreferenceValue PracticeHomeDashboardSettings
		{
			get
			{
				// A new, unloaded descriptor is built on each access and stamped with the current
				// user.
				PreferenceValue value = new PreferenceValue(SectionDefaultDashboardSettings, KeyPracticeHome, PreferenceType.HTML, PreferenceStorageType.Local);
				value.UserId = SystemSettingsController.UserId;
				return value;
			}
		}

		/// <summary>
		/// The outs and the returned list follow the same order. On a cache hit they are the
		/// instances handed out earlier, so changes one caller makes are seen by others until
		/// expiry. If any of the six is missing, all six are rebuilt, each with
		/// PreferenceType.CmsLayout.
		/// </summary>
		public static List<PreferenceValue> GetEncounterDetailPreferenceValues(int practiceID, out PreferenceValue cmsLayout, out PreferenceValue cmsGrid, out PreferenceValue ub04Layout, out PreferenceValue ub04Grid, out PreferenceValue hybridLayout, out PreferenceValue hybridGrid)
		{
			if (GetCachedEncounterDetailPreferenceValues(practiceID, out cmsLayout, out cmsGrid, out ub04Layout, out ub04Grid, out hybridLayout, out hybridGrid))
			{
				return (new List<PreferenceValue>() {cmsLayout, cmsGrid, ub04Layout, ub04Grid, hybridLayout, hybridGrid});
			}

			cmsLayout = new PreferenceValue(SectionEncounterDetail, KeyCMSLayout, PreferenceType.CmsLayout, PreferenceStorageType.PracticeSetting);
			cmsLayout.PracticeId = practiceID;
			
			cmsGrid = new PreferenceValue(SectionEncounterDetail, KeyCMSGrid, PreferenceType.CmsLayout, PreferenceStorageType.PracticeSetting);
			cmsGrid.PracticeId = practiceID;
			
			ub04Layout = new PreferenceValue(SectionEncounterDetail, KeyUB04Layout, PreferenceType.CmsLayout, PreferenceStorageType.PracticeSetting);
			ub04Layout.PracticeId = practiceID;
			
			ub04Grid = new PreferenceValue(SectionEncounterDetail, KeyUB04Grid, PreferenceType.CmsLayout, PreferenceStorageType.PracticeSetting);
			ub04Grid.PracticeId = practiceID;
			
			hybridLayout = new PreferenceValue(SectionEncounterDetail, KeyHybridLayout, PreferenceType.CmsLayout, PreferenceStorageType.PracticeSetting);
			hybridLayout.PracticeId = practiceID;
			
			hybridGrid = new PreferenceValue(SectionEncounterDetail, KeyHybridGrid, PreferenceType.CmsLayout, PreferenceStorageType.PracticeSetting);
			hybridGrid.PracticeId = practiceID;

			// All six share one expiry, 15 seconds from now.
			DateTime expires = DateTime.Now.AddSeconds(15d);
			_cache.Add(CreateEncounterDetailKey(practiceID, KeyCMSLayout), cmsLayout, expires);
			_cache.Add(CreateEncounterDetailKey(practiceID, KeyCMSGrid), cmsGrid, expires);
			_cache.Add(CreateEncounterDetailKey(practiceID, KeyUB04Layout), ub04Layout, expires);
			_cache.Add(CreateEncounterDetailKey(practiceID, KeyUB04Grid), ub04Grid, expires);
			_cache.Add(CreateEncounterDetailKey(practiceID, KeyHybridLayout), hybridLayout, expires);
			_cache.Add(CreateEncounterDetailKey(practiceID, KeyHybridGrid), hybridGrid, expires);

			return (new List<PreferenceValue>() { cmsLayout, cmsGrid, ub04Layout, ub04Grid, hybridLayout, hybridGrid });
		}

		/// <summary>
		/// Every out is set to null first: an early return after a miss would otherwise leave later
		/// outs unassigned, which C# rejects. Lookups stop at the first miss, and the caller then
		/// overwrites all six.
		/// </summary>
		private static bool GetCachedEncounterDetailPreferenceValues(int practiceID, out PreferenceValue cmsLayout, out PreferenceValue cmsGrid, out PreferenceValue ub04Layout, out PreferenceValue ub04Grid, out PreferenceValue hybridLayout, out PreferenceValue hybridGrid)
		{
			PreferenceValue nullPreference = null;
			hybridGrid = null;
			cmsLayout = cmsGrid = ub04Layout = ub04Grid = hybridLayout = nullPreference;

			if (!_cache.TryGetValue(CreateEncounterDetailKey(practiceID, KeyCMSLayout), out cmsLayout))
			{
				return false;
			}

			if (!_cache.TryGetValue(CreateEncounterDetailKey(practiceID, KeyCMSGrid), out cmsGrid))
			{
				return false;
			}

			if (!_cache.TryGetValue(CreateEncounterDetailKey(practiceID, KeyUB04Layout), out ub04Layout))
			{
				return false;
			}

			if (!_cache.TryGetValue(CreateEncounterDetailKey(practiceID, KeyUB04Grid), out ub04Grid))
			{
				return false;
			}

			if (!_cache.TryGetValue(CreateEncounterDetailKey(practiceID, KeyHybridLayout), out hybridLayout))
			{
				return false;
			}

			if (!_cache.TryGetValue(CreateEncounterDetailKey(practiceID, KeyHybridGrid), out hybridGrid))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// E.g. practice 12 and KeyCMSLayout give
		/// "GetEncounterDetailPreferenceValues;12;CMS1500Layout".
		/// </summary>
		private static string CreateEncounterDetailKey(int practiceID, string valueName)
		{
			return "GetEncounterDetailPreferenceValues;" + practiceID + ";" + valueName;
		}

		/// <summary>
		/// Static, so one cache serves every caller in the process.
		/// </summary>
		private static SimpleCache<string, PreferenceValue> _cache = new SimpleCache<string, PreferenceValue>();

		public static PreferenceValue GetInventorySubmissionStatus()
		{
			// The key includes the entry assembly's version, so each application version reads its
			// own submission status.
			string version = Assembly.GetEntryAssembly().GetName().Version.ToString();

			PreferenceValue result = new PreferenceValue(KeyInventorySubmission,
				"SubmissionStatus_" + version, PreferenceType.String, PreferenceStorageType.Local);

			UserPreferencesController.Preferences.GetSetting(result);

			return result;
		}

		public static PreferenceValue GetCalendarSettings(int practiceID)
		{
			// Scoped to both the practice and the current user before loading.
			PreferenceValue result = new PreferenceValue(SectionCustomizeParameters,
				KeyCalendarTask, PreferenceType.StringXml, PreferenceStorageType.Local);

			result.PracticeId = practiceID;
			result.UserId = SystemSettingsController.UserId;

			UserPreferencesController.Preferences.GetSetting(result);

			return result;
		}

		public static PreferenceValue GetDocumentScanSettings()
		{
			PreferenceValue result = new PreferenceValue(SectionCustomizeParameters,
				KeyDocumentScanTask, PreferenceType.String, PreferenceStorageType.Local);

			UserPreferencesController.Preferences.GetSetting(result);

			return result;
		}

		public static PreferenceValue GetPrinterAlignmentSettings()
		{
			PreferenceValue result = new PreferenceValue(SectionCustomizeParameters,
				KeyPrinterAlignment, PreferenceType.HTML, PreferenceStorageType.Local);

			UserPreferencesController.Preferences.GetSetting(result);

			return result;
		}

		/// <summary>
		/// These strings are passed as the section and key of each PreferenceValue; the
		/// EncounterDetail keys also appear inside cache keys.
		/// </summary>
		private const string SectionCustomizeParameters = "CustomizeParameters";
		private const string KeyCalendarTask = "CalendarTask";
		private const string KeyDocumentScanTask = "DocumentScanTask";
		private const string KeyPrinterAlignment = "PrinterAlignment";

		private const string SectionDefaultDashboardSettings = "DefaultDashboardSettings";
		private const string KeyPracticeHome = "PracticeHome";

		private const string KeyInventorySubmission = "InventorySubmission";

		private const string SectionEncounterDetail = "EncounterDetail";
		private const string KeyCMSLayout = "CMS1500Layout";
		private const string KeyCMSGrid = "CMS1500Grid";
		private const string KeyUB04Layout = "UB04Layout";
		private const string KeyUB04Grid = "UB04Grid";
		private const string KeyHybridLayout = "HybridLayout";
		private const string KeyHybridGrid = "HybridGrid";
	}
}
