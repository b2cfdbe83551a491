/*
 * Builds the EDI home page. It makes a section table listing only the clearinghouse screens the
 * user has permission to view, turns it into XML and renders it through an embedded XSLT, using an
 * HTML control chosen by a feature setting. A click on a "section:" link rebuilds the same table,
 * finds the row by id and switches to the task named in that row. Both paths call GetData, so the
 * sections shown and the sections that can be opened rest on the same permission checks.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
	[TaskName ( "Clearinghouse Home Task" )]
	public class ClearinghouseHomeTask : GenericTaskController
	{               
        private IHtmlControl _htmlControl;

        public ClearinghouseHomeTask( ) 
            : base () 
		{
            // The feature flag decides which kind of HTML control NewInstance returns. Either way
            // it is kept as IHtmlControl for rendering and as the base _control for hosting.
            _htmlControl = CompatibleHtml5Control.NewInstance ( CustomerSettingsController.IsFeatureEnabled ( "dark-feature.pm-use-only-html5" ) );
            _control = ( Control ) _htmlControl;

			// register IHtmlControl events...
			_htmlControl.LinkClicked +=new LinkClickedHandler( Link_Click );

            XmlDocument doc = LoadDocumentFromResource(GetType(), "ClearinghouseHome.xslt");
            if (doc != null)
            {
                XmlDocument doc2 = new XmlDocument();
                // GetXml serializes the "sections" dataset with one element per "section" row, and
                // this becomes the transform's data.
                doc2.LoadXml(GetData().GetXml());

                _htmlControl.TransformSource = doc;
                _htmlControl.TransformData = doc2;
				
                _htmlControl.RenderWithFilter ( _htmlControl.GetRenderFilterHandler() );
            }

			// set title
			SetTitle( "EDI Home" );
		}


        /// <summary>
        /// Reads an embedded document whose resource name is the type's namespace plus ".Data."
        /// plus the file name, for example
        /// "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Data.ClearinghouseHome.xslt".
        /// GetCallingAssembly returns the assembly whose code called this method, so the resource
        /// has to be embedded in that assembly.
        /// </summary>
        private static XmlDocument LoadDocumentFromResource(Type type, string name)
		{
			Assembly asm = Assembly.GetCallingAssembly();
			XmlTextReader reader = new XmlTextReader(asm.GetManifestResourceStream(type.Namespace + ".Data."+ name));

			XmlDocument doc = new XmlDocument();
			doc.Load(reader);

			return doc;
		}

		/// <summary>
		/// Returns true only for a "section:" link whose id matches a row. For example, "section:2"
		/// gives id "2", which finds the connections row and switches to "Clearinghouse Connection
		/// Browser". Other links, and ids of sections left out for lack of permission, return
		/// false.
		/// </summary>
		private bool Link_Click( string link )
		{
			// register your link events here..
			if( link.StartsWith( "section:" ) ) 
			{
				// navigate to section link..
				string id = link.Substring( "section:".Length );
				DataRow row = GetData().Tables[ "section" ].Rows.Find( id );
				if( row != null ) 
				{
					TaskRequest request = new TaskRequest( );
  			        request.TaskName = row["taskname"].ToString( );
					request.RequestMode = RequestMode.Switch;
					OnSwitchTo( request );
					return true;
				}				
			}

			return false;
		}

		private DataSet GetData( )
		{
			// create a sections dataset
			DataSet dataSet = new DataSet( "sections" );
			DataTable sections = new DataTable( "section" );
			sections.Columns.Add( "id", typeof( string ) );
			sections.Columns.Add( "image", typeof( string ) );
			sections.Columns.Add( "name", typeof( string ) );
			sections.Columns.Add( "description", typeof( string ) );
			sections.Columns.Add( "taskname", typeof( string ) );	
			// The primary key on id is what lets Link_Click look rows up with Rows.Find.
			sections.PrimaryKey = new DataColumn[] { sections.Columns[ "id" ] };
		
			// add your sections here...
            if (SystemSettingsController.HasPermission(SecurityPermission.SettingsClearinghousesView))
            {
                sections.Rows.Add(new object[] { "1", "[[image[Admin.General.Images.clearinghouse.gif]]]", "Electronic Payer Connections", "Manage Electronic Payer Connections", "Clearinghouse Payer Browser" });
            }
            if (SystemSettingsController.HasPermission(SecurityPermission.SettingsClearinghousesConnectionView))
            {
                sections.Rows.Add(new object[] { "2", "[[image[Admin.General.Images.clearinghouse.gif]]]", "Clearinghouse Connections", "Change Clearinghouse connections", "Clearinghouse Connection Browser" });
            }

			dataSet.Tables.Add( sections );
			return dataSet;
		}

    }
}
