/*
 * Offers remote support by downloading the list of online representatives from a remote broker and
 * parsing it line by line with a regular expression. The list is shown in a dialog. If the user
 * confirms a representative, a browser opens the session URL for that ID. A web failure yields an
 * empty list, which opens the dialog in its unavailable mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	public class GoToAssistController
	{
		private const string LaunchUrlFormat = @"https://broker.gotoassist.com/servlet/dispatch/ds/queryPost.flow?ExpertKeys={0}&Question=Session%20Initiated&Portal=kareoinc&Target=ds/queryPost.flow&Template=ds/onlineExperts.tmpl&Form=pbQuestionEntry&Javascript=false&Audience=ie";
		private const string GetRepsUrl = @"https://broker.gotoassist.com/servlet/com.ec.expertbroker.servlets.OnlineExpertsServlet?Portal=kareoinc";
		/// <summary>
		/// Captures the digits after "value=" as id and the text up to "');" as name; a line
		/// containing "value=42&gt;Name');" yields id "42" and name "Name".
		/// </summary>
		private const string ParseRepresentativeScriptExpression = @".*value=(?<id>[0-9]+)>(?<name>.*)'\);.*";

		public void Start()
		{
			using(RemoteAssistanceDialog dlg = new RemoteAssistanceDialog())
			{
				Cursor.Current = Cursors.WaitCursor;
				List<SupportRep> reps;
				try
				{
					reps = GetLiveSupportReps();
				}
				catch(WebException)
				{
					reps = new List<SupportRep>();
				}

				dlg.Representatives = reps;
				
				// No representatives selects Unavailable; otherwise WeChoose.
				if(reps.Count < 1)
				{
					dlg.Assistance = RemoteAssistanceDialog.AssistMode.Unavailable;
				}
				else
				{
					dlg.Assistance = RemoteAssistanceDialog.AssistMode.WeChoose;
				}

				Cursor.Current = Cursors.Default;

				DialogResult result = dlg.ShowDialog(Form.ActiveForm);
				if(DialogResult.OK == result)
				{
					SupportRep selectedRep = dlg.SelectedRepresentative as SupportRep;
					if(selectedRep != null)
					{
						LaunchSupportSession(selectedRep.ID);
					}
				}
			}
		}

		/// <summary>
		/// Opens the URL through the shell's default handler; if that throws for any reason, it
		/// launches IExplore.exe with the URL instead.
		/// </summary>
		private void LaunchSupportSession(string ID)
		{
			string url = String.Format(LaunchUrlFormat, ID);

			try
			{
				ProcessStartInfo info = new ProcessStartInfo();
				info.FileName = url;
				Process.Start(info);
			}
			catch
			{
				ProcessStartInfo info = new ProcessStartInfo("IExplore.exe", url);
				Process.Start(info);
			}
		}

		/// <summary>
		/// Decodes the whole response as ASCII and adds one representative per matching line; lines
		/// that don't match are ignored.
		/// </summary>
		private List<SupportRep> GetLiveSupportReps()
		{
			WebClient client = new WebClient();
			byte[] responseData = client.DownloadData(GetRepsUrl);
			string response = Encoding.ASCII.GetString(responseData);

			StringReader reader = new StringReader(response);
			List<SupportRep> reps = new List<SupportRep>();
			string text = "";
			while ((text = reader.ReadLine()) != null)
			{
				Match representativeMatch = Regex.Match(text, ParseRepresentativeScriptExpression);
				if(representativeMatch.Success)
				{
					SupportRep newRep = new SupportRep();
					newRep.ID = representativeMatch.Groups["id"].Value;
					newRep.Name = representativeMatch.Groups["name"].Value;
					reps.Add(newRep);
				}
			}

			return reps;
		}
	}

	class SupportRep
	{
		public string ID;
		public string Name;

		/// <summary>
		/// List controls show the representative by this text.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
