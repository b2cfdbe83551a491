using System;
using System.Reflection;
using System.Runtime.InteropServices;
using BuildInfo;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//
[assembly: AssemblyTitle("Norvavo.Superbill.Windows.Tasks")]
[assembly: AssemblyDescription("")]

[assembly: ComVisible( false )]

[assembly: CLSCompliant( false )]

[assembly: AssemblyInformationalVersion( VersionInfo.InformationalVersion )]
[assembly: AssemblyVersion( VersionInfo.InformationalVersion )]
[assembly: AssemblyFileVersion( VersionInfo.BuildDateNumber )]
