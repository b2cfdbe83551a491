/*
 * Turns an XML rule set into an in-memory compiled assembly that has one class per rule step. The
 * constructor parses the rule XML and the schema text, validates the rules against the schema, and
 * checks ids and cross-references. Problems are recorded in Error instead of being thrown. Compile
 * then turns each rule element into an entity, fetches every entity's code snippet in one batch
 * through providers keyed by URL scheme, and wraps each snippet as the Run method of a generated
 * class before compiling them all. The provider table is static, so providers must be registered
 * before Compile, and a registration applies to every RuleCompiler instance.
 */
using System;
using System.Xml;

using System.Xml.Schema;
using System.IO;
using System.CodeDom;

using System.CodeDom.Compiler;
using Microsoft.CSharp;
using ICSharpCode.SharpZipLib.Zip;

using System.Reflection;
using System.Runtime.CompilerServices;

using System.Collections.Generic;

namespace Norvavo.BusinessRule.Engine
{
	/// <summary>
	/// Return type of the generated Run method for every decision class, supplied through
	/// DecisionEntity.RunReturnType.
	/// </summary>
	public enum DecisionStatus
	{
		NotExecuted,
		Success,
		Failure,
		Exception
	}
	/// <summary>
	/// Return type of the generated Run method for both action and terminateAction classes, because
	/// TerminateActionEntity inherits RunReturnType from ActionEntity.
	/// </summary>
	public enum ActionStatus
	{
		NotExecuted,
		Executed,
        Exception
	}

	/// <summary>
	/// Stored in _error by the stage that failed. Parsing gives InvalidDocument, schema checks give
	/// SchemaValidation, rule checks give the reference and identifier codes, snippet fetching
	/// gives CannotLocateSource, and the C# compiler gives CompilationError. Other is only a
	/// fallback in Precompile.
	/// </summary>
	public enum CompilationError
	{
		None,
		InvalidDocument,
		SchemaValidation,
		DuplicateReferences,
		IncompleteRerefences,
		CircularReferences,
		InvalidIndentifier,
        CannotLocateSource,
        CompilationError,
		Other
	}

	/// <summary>
	/// Supplies snippet text for one URL scheme. GetData receives all requested URLs of that scheme
	/// in one call and returns text keyed by URL. Uri.Scheme is lower case and the lookup is
	/// case-sensitive, so Scheme must be lower case to match.
	/// </summary>
	public interface INetSchemeDataProvider
	{
		string Scheme { get; }
		Dictionary<string, string> GetData(List<string> urls);
	}

	public class RuleCompiler
	{
		#region Fields
        /// <summary>
        /// Rule set XML as text, parsed with LoadXml rather than opened as a file.
        /// </summary>
        private string _ruleSource;
        /// <summary>
        /// Schema as XML text: the XmlTextReader constructor used in Precompile treats this string
        /// as content, not as a path.
        /// </summary>
        private string _schemaSource;
        
        /// <summary>
        /// Set only when XML loading or schema validation throws. Later failures leave it null and
        /// report through _error alone.
        /// </summary>
        private Exception _errorException = null;
        /// <summary>
        /// Once this is not None, Compile returns false immediately. Nothing sets it back to None,
        /// so a failed instance cannot recover.
        /// </summary>
        private CompilationError _error = CompilationError.None;

        private XmlDocument _ruleDoc;
   
        /// <summary>
        /// Collects entities during ResolveAllRules. CompileRules reads its entities, imports and
        /// references from here.
        /// </summary>
        private CodeSnippetManager _snippetManager = new CodeSnippetManager();
        /// <summary>
        /// Remains null until CompileRules succeeds.
        /// </summary>
        private Assembly _generatedAssembly = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Validation runs here, so callers should check Error after constructing and before
        /// calling Compile.
        /// </summary>
        public RuleCompiler(string ruleSource, string schemaSource)
        {
            _ruleSource = ruleSource;
            _schemaSource = schemaSource;

            Precompile();
        }
        #endregion

        #region Properties
        public XmlDocument RuleDocument
        {
            get
            {
                return _ruleDoc;
            }
        }
        public Assembly CompiledAssembly
        {
            get
            {
                return _generatedAssembly;
            }
        }
        public CompilationError Error
        {
            get
            {
                return _error;
            }
        }
        public Exception ErrorDetailException
        {
            get
            {
                return _errorException;
            }
        }
		#endregion

        /// <summary>
        /// Stores the provider in the static DataLoader table. A later provider with the same
        /// scheme replaces the earlier one, for all compilers.
        /// </summary>
        public void RegisterDataLoaderProvider(INetSchemeDataProvider provider)
        {
            DataLoader.RegisterSchemeDataProvider(provider.Scheme, provider);
        }

        #region Compiler
        /// <summary>
        /// Runs resolution and then compilation, stopping at the first failure. Exceptions thrown
        /// by the stages, such as an unknown rule element in CreateEntity, are not caught here. The
        /// finally block still resets both logs whatever the outcome.
        /// </summary>
        public bool Compile()
        {
            try
            {
                RuleLog.AppendLog("Compile", "Compiler starting");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Start, "Compile");

                // Any error left by Precompile blocks compilation.
                if (_error != CompilationError.None)
                {
                    RuleLog.AppendLog("Compile::State", string.Format("Currently in error state {0}, aborting compilation", _error.ToString()));
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("state {0}", _error.ToString()));
                    return false;
                }

                if (false == ResolveAllRules())
                {
                    RuleLog.AppendLog("Compile::RuleResolution", "Could not resolve all rules, aborting compilation");
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "Resolving");
                    return false;
                }

                if (false == CompileRules())
                {
                    RuleLog.AppendLog("Compile::CompileRules", "Did not successfully compile all rules, aborting compilation");
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "Compilation");
                    return false;
                }

                RuleLog.AppendLog("Compile", "Compiler successfully completed");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.End, "Compile");
                return true;
            }
            finally { RuleLog.Reset("Compile"); RuleLog.ResetBinaryLog(); }
        }
        #endregion

        #region Pre-compiler
        /// <summary>
        /// Each stage either passes or sets _error, logs and returns early, so later stages only
        /// ever see a parsed and schema-valid document.
        /// </summary>
        private void Precompile()
        {
            try
            {
                RuleLog.AppendLog("Precompile", "Pre-compiler starting");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Start, "Precompile");

                XmlSchemaSet schemas = new XmlSchemaSet();

                // load XML        
                try
                {
                    _ruleDoc = new XmlDocument();
                    // With no resolver, external resources such as DTDs or entities that the rule
                    // XML refers to are not fetched while loading.
                    _ruleDoc.XmlResolver = null;
                    _ruleDoc.LoadXml(_ruleSource);

                    XmlTextReader schemaReader = new XmlTextReader(_schemaSource, XmlNodeType.Document, null);
                    schemaReader.XmlResolver = null;
                    // A null target namespace makes the set take the namespace declared inside the
                    // schema.
                    schemas.Add(null, schemaReader);
                }
                catch (XmlException xe)
                {
                    _errorException = xe;
                    _error = CompilationError.InvalidDocument;
                    RuleLog.AppendLog("Precompile::Load::InvalidDocument", xe.Message);
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Parse {0}", xe.Message));
                    return;
                }
                // with our schemas, validate rule
                try
                {
                    _ruleDoc.Schemas = schemas;
                    // Because a handler is passed, validation problems are reported to the
                    // callback instead of being thrown. The outcome is therefore read from
                    // SchemaInfo.Validity below.
                    _ruleDoc.Validate(new ValidationEventHandler(Precompile_ValidationCallback));

                    // NotKnown is treated the same as Invalid, so only a fully Valid document goes
                    // on to the rule checks.
                    switch (_ruleDoc.SchemaInfo.Validity)
                    {
                        case XmlSchemaValidity.NotKnown:
                        case XmlSchemaValidity.Invalid:
                            _error = CompilationError.SchemaValidation;
                            RuleLog.AppendLog("Precompile::SchemaValidation::Validity", _ruleDoc.SchemaInfo.Validity.ToString());
                            RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "Validation");
                            return;
                    }
                }
                catch (XmlSchemaValidationException xsve)
                {
                    _error = CompilationError.SchemaValidation;
                    _errorException = xsve;
                    RuleLog.AppendLog("Precompile::SchemaValidation::Exception", xsve.Message);
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "Validation");
                    return;
                }

                // Do pre-compiler actions that are not covered by the schema
                if (false == Precompile_ValidateRules())
                {
                    // Precompile_ValidateRules normally sets its own specific code, which is kept.
                    // Other is used only if it returned false without one.
                    if (CompilationError.None == _error)
                        _error = CompilationError.Other;
                    RuleLog.AppendLog("Precompile::ValidateRules", "Failed");
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "Rule Validation");
                    return;
                }

                RuleLog.AppendLog("Precompile", "Pre-compilation successfully completed");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.End, "Precompile");
            }
            finally { RuleLog.Reset("Precompile"); RuleLog.ResetBinaryLog(); }
        }

        /// <summary>
        /// Ids become generated class names, so they must be valid identifiers. For example,
        /// "check1" passes while "1check" and "a-b" fail.
        /// </summary>
        private bool Precompile_IdentifierIsValid(string identifier)
        {
            return CodeGenerator.IsValidLanguageIndependentIdentifier(identifier);
        }

        /// <summary>
        /// Only logs the message. Whether validation failed is decided afterwards from
        /// SchemaInfo.Validity.
        /// </summary>
        private void Precompile_ValidationCallback(object sender, ValidationEventArgs args)
        {
            RuleLog.AppendLog("Precompile::SchemaValidation::Message", args.Message);
            RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Validation {0}", args.Message));
        }

        /// <summary>
        /// Runs two passes over the root's direct children. The first collects ids and rejects
        /// duplicates and invalid identifiers. The second checks that every successRef, failRef and
        /// nextRef, and the root's startRef, names a collected id. Elements without an id attribute
        /// are skipped in the first pass. Only a direct self-reference counts as circular: d1
        /// pointing to a1 and a1 pointing back to d1 passes.
        /// </summary>
        private bool Precompile_ValidateRules()
        {
            List<string> IDs = new List<string>();

            foreach (XmlElement node in _ruleDoc.SelectNodes("/ruleset/*"))
            {
                if (node.HasAttribute("id"))
                {
                    // One list covers every element kind, so a decision and an action cannot share
                    // an id. They would otherwise become two generated types with the same name.
                    if (IDs.Contains(node.GetAttribute("id")))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::DuplicateCheck", string.Format("Duplicate node type {0} ID '{1}'", node.Name, node.GetAttribute("id")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Dupe {0}/{1}", node.Name, node.GetAttribute("id")));
                        _error = CompilationError.DuplicateReferences;
                        return false;
                    }
                    else
                        IDs.Add(node.GetAttribute("id"));

                    // The id has already been added to IDs before this check, but the method
                    // returns false straight away, so the list is not used afterwards.
                    if (false == Precompile_IdentifierIsValid(node.GetAttribute("id")))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::Identifier", string.Format("Invalid identifier on type {0} ID '{1}'", node.Name, node.GetAttribute("id")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Identifier {0}/{1}", node.Name, node.GetAttribute("id")));
                        _error = CompilationError.InvalidIndentifier;
                        return false;
                    }
                }
            }

            // Every id must be collected before any reference is checked, because a reference may
            // point forward to a later element.
            foreach (XmlElement node in _ruleDoc.SelectNodes("/ruleset/*"))
            {
                if (node.Name == "decision")
                {
                    if (false == IDs.Contains(node.GetAttribute("successRef")))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::ReferenceCheck", string.Format("Node type {0} ID '{1}' has an invalid successRef value '{2}'", node.Name, node.GetAttribute("id"), node.GetAttribute("successRef")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Refcheck {0}/{1}>s>{2}", node.Name, node.GetAttribute("id"), node.GetAttribute("successRef")));
                        _error = CompilationError.IncompleteRerefences;
                        return false;
                    }
                    if (false == IDs.Contains(node.GetAttribute("failRef")))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::ReferenceCheck", string.Format("Node type {0} ID '{1}' has an invalid failRef value '{2}'", node.Name, node.GetAttribute("id"), node.GetAttribute("failRef")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Refcheck {0}/{1}>f>{2}", node.Name, node.GetAttribute("id"), node.GetAttribute("failRef")));
                        _error = CompilationError.IncompleteRerefences;
                        return false;
                    }
                    // For example, a decision with id "d1" and failRef "d1" fails here with
                    // CircularReferences.
                    if (node.GetAttribute("id") == node.GetAttribute("successRef") ||
                        node.GetAttribute("id") == node.GetAttribute("failRef"))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::ReferenceCheck", string.Format("Node type {0} ID '{1}' has a circular reference", node.Name, node.GetAttribute("id")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Circular {0}/{1}", node.Name, node.GetAttribute("id")));
                        _error = CompilationError.CircularReferences;
                        return false;
                    }
                }
                else if (node.Name == "action")
                {
                    if (false == IDs.Contains(node.GetAttribute("nextRef")))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::ReferenceCheck", string.Format("Node type {0} ID '{1}' has an invalid nextRef value '{2}'", node.Name, node.GetAttribute("id"), node.GetAttribute("nextRef")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Refcheck {0}/{1}>{2}", node.Name, node.GetAttribute("id"), node.GetAttribute("nextRef")));
                        _error = CompilationError.IncompleteRerefences;
                        return false;
                    }
                    if (node.GetAttribute("id") == node.GetAttribute("nextRef"))
                    {
                        RuleLog.AppendLog("Precompile::ValidateRules::ReferenceCheck", string.Format("Node type {0} ID '{1}' has a circular reference", node.Name, node.GetAttribute("id")));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Circular {0}/{1}", node.Name, node.GetAttribute("id")));
                        _error = CompilationError.CircularReferences;
                        return false;
                    }
                }
            }

            // The entry point is the root element's startRef, which must name one of the collected
            // ids.
            XmlElement ruleSet = _ruleDoc.DocumentElement;
            if (false == IDs.Contains(ruleSet.GetAttribute("startRef")))
            {
                RuleLog.AppendLog("Precompile::ValidateRules::ReferenceCheck", string.Format("Ruleset has an invalid start value '{0}'", ruleSet.GetAttribute("startRef")));
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("Startref {0}", ruleSet.GetAttribute("startRef")));
                _error = CompilationError.IncompleteRerefences;
                return false;
            }

            return true;
        }
        #endregion

        #region Compilation code
        private bool ResolveAllRules()
        {
            foreach (XmlElement ruleNode in _ruleDoc.SelectNodes("//ruleset/*"))
            {
                RuleLog.AppendLog("Compile::ResolveAllRules::Loading", string.Format("Starting to load node type {0} ID '{1}'", ruleNode.Name, ruleNode.GetAttribute("id")));
                _snippetManager.AddCodeSnippet(CompilableEntity.CreateEntity(ruleNode));
            }

            if (false == _snippetManager.LoadCodeSnippets())
            {
                RuleLog.AppendLog("Compile::ResolveAllRules::Loading", "Failed to retrieve code snippets");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "CodeDownload");
                _error = CompilationError.CannotLocateSource;
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Builds the CodeDOM namespace "ruleset" with one class per entity, named by its id. It
        /// adds the engine and snippet imports and references, then compiles in memory. On success
        /// the assembly is stored for CompiledAssembly. On failure the compiler errors and the
        /// regenerated source are logged.
        /// </summary>
        private bool CompileRules()
        {
            RuleLog.AppendLog("Compile::CompileRules", "Main compilation starting");

            // Create a namepace and add a type for each stage in the rule retrieved 
            CodeNamespace globalNamespace = new CodeNamespace("ruleset");
            CodeTypeDeclarationCollection newTypes = new CodeTypeDeclarationCollection();

            foreach (CompilableEntity entity in _snippetManager.Entities)
            {
                RuleLog.AppendLog("Compile::CompileRules::CreateTypeDeclaration", string.Format("Adding type for ID '{0}'", entity.ID));
                // The entity id becomes the class name, which is why Precompile required ids to be
                // valid identifiers.
                newTypes.Add(CreateTypeDeclaration(entity.ID, entity.Code, entity.BaseClass, typeof(RuleRuntime), entity.RunReturnType));
            }

            globalNamespace.Types.AddRange(newTypes);

            // Add necessary imports for DCR
            globalNamespace.Imports.Add(new CodeNamespaceImport(typeof(RuleRuntime).Namespace));
            foreach (string import in _snippetManager.Imports)
                globalNamespace.Imports.Add(new CodeNamespaceImport(import));

            // Create a CompileUnit for the namespace
            CodeCompileUnit compileUnit = new CodeCompileUnit();
            compileUnit.Namespaces.Add(globalNamespace);

            // Create the Microsoft.CSharp DCR, set any compiler options
            CSharpCodeProvider cpd = new CSharpCodeProvider();
            CompilerParameters compilerParams = new CompilerParameters();
            // The compiled assembly is loaded in memory and read back through
            // CompilerResults.CompiledAssembly.
            compilerParams.GenerateInMemory = true;

            // Add reference to the ruleset engine
            compilerParams.ReferencedAssemblies.Add(typeof(RuleRuntime).Assembly.Location);

            // Add references that the snippetManager found/needed
            foreach (string assemblyName in _snippetManager.References)
            {
                // Each reference is a strong name gathered from the snippets. It is loaded for
                // reflection only, just to find its file path for the compiler. A name that cannot
                // be resolved throws here, and the exception is not caught in this method.
                Assembly reference = Assembly.ReflectionOnlyLoad(assemblyName);
                compilerParams.ReferencedAssemblies.Add(reference.Location);
            }

            // Compile our code into an assembly
            CompilerResults compilerResults = cpd.CompileAssemblyFromDom(compilerParams, compileUnit);

            // Warnings are also counted in Errors, so only actual errors abort compilation.
            if (compilerResults.Errors.HasErrors)
            {
                RuleLog.AppendLog("Compile::CompileRule", "Compilation failed, enumerating errors and attaching source code");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "CompileError");

                foreach (CompilerError ce in compilerResults.Errors)
                {
                    RuleLog.AppendLog("Compile::CompileRule::CompilationError", ce.ToString());
                    RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("e:{0}", ce.ToString()));
                }

                // Regenerates C# text from the same compile unit, so the log shows exactly the
                // source the compiler rejected.
                StringWriter s = new StringWriter();
                cpd.GenerateCodeFromCompileUnit(compileUnit, s, null);
                RuleLog.AppendOtherData(s.ToString());

                _error = CompilationError.CompilationError;
                return false;
            }
            else
            {
                _generatedAssembly = compilerResults.CompiledAssembly;
                return true;
            }
        }

        /// <summary>
        /// Generates roughly "class Id : BaseClass { public Id(RuleRuntime runtime) : base(runtime)
        /// {} public override ReturnType Run() { source } }". The snippet goes in verbatim as
        /// statements, so it must be a complete method body that returns the right status type. The
        /// base class must offer a matching overridable Run and a constructor that takes the
        /// runtime, or compilation fails.
        /// </summary>
        private CodeTypeDeclaration CreateTypeDeclaration(string newTypeName, string source, Type baseClass, Type runtimeClass, Type runReturnType)
        {
            CodeTypeDeclaration myType = new CodeTypeDeclaration(newTypeName);
            myType.BaseTypes.Add(new CodeTypeReference(baseClass));

            // declare new type's constructor
            CodeConstructor constructor = new CodeConstructor();
            constructor.Name = newTypeName;
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(runtimeClass, "runtime"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("runtime"));
            constructor.Attributes = MemberAttributes.Public;
            myType.Members.Add(constructor);

            // create the run method
            CodeMemberMethod f = new CodeMemberMethod();
            f.Name = "Run";
            f.Statements.Add(new CodeSnippetStatement(source));
            f.Attributes = MemberAttributes.Public | MemberAttributes.Override;
            f.ReturnType = new CodeTypeReference(runReturnType);
            myType.Members.Add(f);

            return myType;
        }
        #endregion
        
        #region Nested classes
        /// <summary>
        /// Static dispatcher that routes URLs to the registered scheme providers. Its table is
        /// shared by every RuleCompiler.
        /// </summary>
        class DataLoader
        {
            static Dictionary<string, INetSchemeDataProvider> _schemeDataProviders = new Dictionary<string, INetSchemeDataProvider>();
            private DataLoader() { }
            public static void RegisterSchemeDataProvider(string scheme, INetSchemeDataProvider instance)
            {
                _schemeDataProviders[scheme] = instance;
            }
            /// <summary>
            /// Groups URLs by scheme, calls each provider once with its group, and merges the
            /// replies into one URL-keyed dictionary. Any URL whose scheme has no provider throws
            /// before any provider is called. The Uri constructor throws for text that is not an
            /// absolute URI.
            /// </summary>
            public static Dictionary<string, string> GetData(List<string> urls)
            {
                Dictionary<string, List<string>> URIbyScheme = new Dictionary<string, List<string>>();
                foreach (string url in urls)
                {
                    Uri uri = new Uri(url);

                    if (!(_schemeDataProviders.ContainsKey(uri.Scheme)))
                        throw new ApplicationException(string.Format("No protocol handler registered for scheme {0}", uri.Scheme));
                    
                    if (!(URIbyScheme.ContainsKey(uri.Scheme)))
                        URIbyScheme.Add(uri.Scheme, new List<string>());
                    // Repeated URLs are kept, so if two rules share a src, that provider receives
                    // the URL twice in its list.
                    URIbyScheme[uri.Scheme].Add(url);
                }

                Dictionary<string, Dictionary<string, string>> results = new Dictionary<string, Dictionary<string, string>>();
                foreach (string scheme in URIbyScheme.Keys)
                {
                    results.Add(scheme, _schemeDataProviders[scheme].GetData(URIbyScheme[scheme]));
                }

                Dictionary<string, string> finalResults = new Dictionary<string, string>();
                foreach (string scheme in results.Keys)
#pragma warning disable 168
                    foreach (string url in results[scheme].Keys)
                        finalResults.Add(url, results[scheme][url]);
#pragma warning restore 168

                return finalResults;
            }
        }
       
        /// <summary>
        /// Keeps entities in document order and groups them by src URL. Fetched snippet text is
        /// parsed once per URL and shared by every entity that names it.
        /// </summary>
        class CodeSnippetManager
        {
            List<string> _imports = new List<string>();
            public List<string> Imports { get { return _imports; } }
            List<string> _references = new List<string>();
            public List<string> References { get { return _references; } }

            List<string> _snippetUrls = new List<string>();
            Dictionary<string, List<CompilableEntity>> _snippets = new Dictionary<string, List<CompilableEntity>>();

            List<CompilableEntity> _entities = new List<CompilableEntity>();
            public List<CompilableEntity> Entities { get { return _entities; } }
            public CodeSnippetManager() { }

            public void AddCodeSnippet(CompilableEntity entity)
            {
                // Receives every entity's URL, repeats included, and is passed as-is to
                // DataLoader.
                _snippetUrls.Add(entity.Url);
                if (!(_snippets.ContainsKey(entity.Url)))
                    _snippets.Add(entity.Url, new List<CompilableEntity>());
                _snippets[entity.Url].Add(entity);
                _entities.Add(entity);
            }

            public bool LoadCodeSnippets()
            {
                RuleLog.AppendLog("CodeSnippetManager", "Starting to retrieve code snippets");

                Dictionary<string, string> rawSnippets;
                try
                {
                    // Any failure from providers, including a missing scheme, becomes a false
                    // result, which ResolveAllRules reports as CannotLocateSource.
                    rawSnippets = DataLoader.GetData(_snippetUrls);
                }
                catch (Exception e)
                {
                    RuleLog.AppendLog("CodeSnippetManager", string.Format("Failed to retrieve data for some code snippets, aborting.  Exception: {0}", e.Message));
                    return false;
                }

                foreach (string snippetUrl in rawSnippets.Keys)
                {
                    XmlDocument snippet = new XmlDocument();
                    snippet.XmlResolver = null;
                    try
                    {
                        snippet.LoadXml(rawSnippets[snippetUrl]);
                    }
                    catch (Exception e)
                    {
                        RuleLog.AppendLog("CodeSnippetManager", string.Format("Failed to load XML for snippet at URL '{0}', Exception: {1}", snippetUrl, e.Message));
                        return false;
                    }

                    // Setting Snippet triggers ParseSnippet, which fills the entity's code,
                    // imports and references.
                    foreach (CompilableEntity entity in _snippets[snippetUrl])
                        entity.Snippet = snippet;
                }

                // Merges entity imports and references in first-seen order and drops duplicates,
                // so each namespace and assembly is added to the compiler only once.
                foreach (CompilableEntity entity in _entities)
                {
                    foreach (string i in entity.Imports)
                        if (!(_imports.Contains(i)))
                            _imports.Add(i);

                    foreach (string r in entity.References)
                        if (!(_references.Contains(r)))
                            _references.Add(r);
                }

                RuleLog.AppendLog("CodeSnippetManager", "Successfully completed retrieving code snippets");
                return true;
            }
        }

        /// <summary>
        /// One rule element to be compiled. Subclasses fix the generated base class and Run return
        /// type, and their constructors copy id and src from the element. Code, imports and
        /// references stay empty until a snippet is assigned.
        /// </summary>
        abstract class CompilableEntity
        {
            #region Fields
            protected string _id;

            protected string _url;

            protected List<string> _imports = new List<string>();
            protected List<string> _references = new List<string>();

            protected bool _compiled = false;
            protected CodeSnippetManager _snippetManager = null;

            protected XmlDocument _snippet;

            protected string _code;
            #endregion

            #region Properties
            public string ID { get { return _id; } }
            public abstract Type BaseClass { get; }
            public abstract Type RunReturnType { get; }

            public string Url { get { return _url; } }

            public List<string> Imports { get { return _imports; } }
            public List<string> References { get { return _references; } }
            public string Code { get { return _code; } }

            /// <summary>
            /// Assigning a snippet parses it at once. Assigning twice appends imports and
            /// references a second time.
            /// </summary>
            public XmlDocument Snippet
            {
                get { return _snippet; }
                set
                {
                    _snippet = value;
                    ParseSnippet();
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Maps an element name to its entity kind. Any other name throws, and the exception
            /// leaves Compile.
            /// </summary>
            public static CompilableEntity CreateEntity(XmlElement entityDefinition)
            {
                switch(entityDefinition.Name)
                {
                    case "decision":
                        return new DecisionEntity(entityDefinition);
                    case "action":
                        return new ActionEntity(entityDefinition);
                    case "terminateAction":
                        return new TerminateActionEntity(entityDefinition);
                    default:
                        throw new ApplicationException("Rule entity type " + entityDefinition.Name + " is not handled");
                }
            }
            protected CompilableEntity() { }
            /// <summary>
            /// Expects a snippet shaped as snippet/code text, with snippet/references/reference
            /// elements carrying strongname and snippet/imports/import elements carrying namespace.
            /// Only the first text node under code becomes the method body.
            /// </summary>
            private void ParseSnippet()
            {
                XmlNode codeNode = _snippet.SelectSingleNode("/snippet/code/text()");
                XmlNodeList referenceNodes = _snippet.SelectNodes("/snippet/references/reference");
                XmlNodeList importNodes = _snippet.SelectNodes("/snippet/imports/import");

                _code = codeNode.Value;

                // These strong names are later resolved with Assembly.ReflectionOnlyLoad in
                // CompileRules.
                foreach (XmlElement e in referenceNodes)
                    _references.Add(e.GetAttribute("strongname"));

                foreach (XmlElement e in importNodes)
                    _imports.Add(e.GetAttribute("namespace"));
            }
            #endregion
        }

        /// <summary>
        /// Compiles to a DecisionBase subclass whose Run returns DecisionStatus.
        /// </summary>
        class DecisionEntity : CompilableEntity
        {
            string _successRef;
            string _failRef;

            public override System.Type BaseClass { get {return typeof(DecisionBase);} }
            public override System.Type RunReturnType { get { return typeof(DecisionStatus); } }

            public DecisionEntity(XmlElement node)
            {
                _id = node.GetAttribute("id");
                _url = node.GetAttribute("src");

                _successRef = node.GetAttribute("successRef");
                _failRef = node.GetAttribute("failRef");
            }
        }

        /// <summary>
        /// Compiles to an ActionBase subclass whose Run returns ActionStatus.
        /// </summary>
        class ActionEntity : CompilableEntity
        {
            string _nextRef;

            public override Type BaseClass { get { return typeof(ActionBase); } }
            public override Type RunReturnType { get { return typeof(ActionStatus); } }

            public ActionEntity(XmlElement node)
            {
                _id = node.GetAttribute("id");
                _url = node.GetAttribute("src");

                _nextRef = node.GetAttribute("nextRef");
            }
            /// <summary>
            /// Lets TerminateActionEntity set its own fields without reading a nextRef.
            /// </summary>
            protected ActionEntity() { }
        }

        /// <summary>
        /// Uses TerminateActionBase as its base but keeps the ActionStatus return type. It reads no
        /// nextRef, matching Precompile, which checks nextRef only on action elements.
        /// </summary>
        class TerminateActionEntity : ActionEntity
        {
            public override System.Type BaseClass { get { return typeof(TerminateActionBase); } }

            public TerminateActionEntity(XmlElement node)
            {
                _id = node.GetAttribute("id");
                _url = node.GetAttribute("src");
            }
        }
        #endregion
	}
}
