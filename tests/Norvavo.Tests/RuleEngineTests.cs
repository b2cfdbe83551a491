/*
 * Tests the rule engine end to end. A ruleset XML is validated against a schema, each step's C#
 * code is fetched through a registered URL-scheme provider and compiled, and the compiled assembly
 * is run against named data bags. Compiler registers the in-memory provider before any Compile
 * call. Run executes only after a successful compile, supplying the In bag that the step code
 * reads and writes. Other tests check which CompilationError each faulty ruleset yields, that an
 * exception set by a step ends the run, and the RuleLog trace and its window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.BZip2;
using Norvavo.BusinessRule.Engine;
using Xunit;

public class RuleEngineTests
{
    /// <summary>
    /// The schema only requires a ruleset root with a startRef and any mix of decision, action and
    /// terminateAction elements with any attributes. Reference checks beyond that come from the
    /// compiler itself.
    /// </summary>
    const string Schema = @"<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>
 <xs:element name='ruleset'><xs:complexType><xs:choice maxOccurs='unbounded'>
  <xs:element name='decision'><xs:complexType><xs:anyAttribute processContents='skip'/></xs:complexType></xs:element>
  <xs:element name='action'><xs:complexType><xs:anyAttribute processContents='skip'/></xs:complexType></xs:element>
  <xs:element name='terminateAction'><xs:complexType><xs:anyAttribute processContents='skip'/></xs:complexType></xs:element>
 </xs:choice><xs:attribute name='startRef' type='xs:string'/></xs:complexType></xs:element>
</xs:schema>";

    // rule steps are fetched through the "mem" scheme: the URL's last segment is the code
    class MemProvider : INetSchemeDataProvider
    {
        public string Scheme { get { return "mem"; } }
        /// <summary>
        /// Every requested URL is answered in one dictionary keyed by URL. Distinct folds
        /// duplicates so ToDictionary does not throw, and an unknown code throws
        /// KeyNotFoundException from the lookup.
        /// </summary>
        public Dictionary<string, string> GetData(List<string> urls)
        {
            // The code is wrapped in CDATA so that operators such as > in the C# survive as XML
            // text.
            return urls.Distinct().ToDictionary(u => u, u => "<snippet><code><![CDATA[" + Code[new Uri(u).Segments.Last()] + "]]></code></snippet>");
        }
    }

    /// <summary>
    /// Step bodies by name. Actions return an ActionStatus, decisions return a DecisionStatus, and
    /// steps share state only through the runtime's data bags. "bad" returns an int, which fails to
    /// compile as a step.
    /// </summary>
    static readonly Dictionary<string, string> Code = new Dictionary<string, string>
    {
        { "double", "Runtime.SetData(\"In\", \"x\", Runtime.GetData<int>(\"In\", \"x\") * 2); return ActionStatus.Executed;" },
        { "check", "return Runtime.GetData<int>(\"In\", \"x\") > 5 ? DecisionStatus.Success : DecisionStatus.Failure;" },
        { "big", "Runtime.SetData(\"Out\", \"r\", \"big\"); return ActionStatus.Executed;" },
        { "small", "Runtime.SetData(\"Out\", \"r\", \"small\"); return ActionStatus.Executed;" },
        { "fail", "Exception = new System.InvalidOperationException(\"boom\"); return ActionStatus.Exception;" },
        { "bad", "return 1;" },
    };

    /// <summary>
    /// The flow doubles the input, then branches on whether it exceeds 5 to write "big" or "small"
    /// to the Out bag and stop.
    /// </summary>
    const string Rules = @"<ruleset startRef='double'>
 <action id='double' src='mem://r/double' nextRef='check'/>
 <decision id='check' src='mem://r/check' successRef='big' failRef='small'/>
 <terminateAction id='big' src='mem://r/big'/>
 <terminateAction id='small' src='mem://r/small'/>
</ruleset>";

    static RuleCompiler Compiler(string rules)
    {
        var compiler = new RuleCompiler(rules, Schema);
        compiler.RegisterDataLoaderProvider(new MemProvider());
        return compiler;
    }

    static RuleRuntime Run(RuleCompiler compiler, int x)
    {
        // The compiler's Error is used as the failure message, so a failed compile names its
        // cause.
        Assert.True(compiler.Compile(), compiler.Error.ToString());
        var runtime = new RuleRuntime();
        // The In bag must exist before Run because the step code reads x from it.
        runtime.AddDataBag("In", new Dictionary<string, object> { { "x", x } });
        runtime.Run(compiler.CompiledAssembly, compiler.RuleDocument);
        return runtime;
    }

    /// <summary>
    /// With x = 3, the doubled value 6 is over 5 and the run ends at big. With x = 2, it is 4 and
    /// the run ends at small.
    /// </summary>
    [Theory]
    [InlineData(3, "big")]
    [InlineData(2, "small")]
    public void CompiledRuleRunsFromStartToTerminate(int x, string result)
    {
        Assert.Equal(result, Run(Compiler(Rules), x).GetData<string>("Out", "r"));
    }

    /// <summary>
    /// Each case breaks one rule: unclosed XML, an element the schema does not allow, two steps
    /// sharing one id, an id that is not a valid identifier, a reference to a missing step, a step
    /// that reaches itself, a start reference with no step, a scheme with no provider, and step
    /// code that does not compile.
    /// </summary>
    [Theory]
    [InlineData("<ruleset startRef='a'", CompilationError.InvalidDocument)]
    [InlineData("<ruleset startRef='a'><bogus id='a'/></ruleset>", CompilationError.SchemaValidation)]
    [InlineData("<ruleset startRef='a'><action id='a' nextRef='b'/><terminateAction id='a'/></ruleset>", CompilationError.DuplicateReferences)]
    [InlineData("<ruleset startRef='a-1'><terminateAction id='a-1'/></ruleset>", CompilationError.InvalidIndentifier)]
    [InlineData("<ruleset startRef='a'><decision id='a' successRef='b' failRef='c'/><terminateAction id='b'/></ruleset>", CompilationError.IncompleteRerefences)]
    [InlineData("<ruleset startRef='a'><decision id='a' successRef='a' failRef='b'/><terminateAction id='b'/></ruleset>", CompilationError.CircularReferences)]
    [InlineData("<ruleset startRef='a'><action id='a' nextRef='a'/></ruleset>", CompilationError.CircularReferences)]
    [InlineData("<ruleset startRef='z'><terminateAction id='a'/></ruleset>", CompilationError.IncompleteRerefences)]
    [InlineData("<ruleset startRef='a'><terminateAction id='a' src='none://r/big'/></ruleset>", CompilationError.CannotLocateSource)]
    [InlineData("<ruleset startRef='a'><terminateAction id='a' src='mem://r/bad'/></ruleset>", CompilationError.CompilationError)]
    public void FaultyRuleSetDoesNotCompile(string rules, CompilationError error)
    {
        var compiler = Compiler(rules);
        Assert.False(compiler.Compile());
        Assert.Equal(error, compiler.Error);
    }

    [Fact]
    public void StepExceptionStopsTheRun()
    {
        // A step that sets Exception and returns ActionStatus.Exception makes Run throw an
        // ApplicationException whose inner exception is the one the step set.
        var e = Assert.Throws<ApplicationException>(() => Run(Compiler("<ruleset startRef='f'><terminateAction id='f' src='mem://r/fail'/></ruleset>"), 0));
        Assert.Equal("boom", e.InnerException.Message);
    }

    [Fact]
    public void CompressedTraceReadsBack()
    {
        // RuleLog is a shared instance, so it is reinitialized first to drop entries left by other
        // tests.
        RuleLog.ReinitializeInstance();
        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Note, "a\tb");
        // ResetBinaryLog starts a new run, so the two entries land in separate runs that the log
        // text separates with a blank line.
        RuleLog.ResetBinaryLog();
        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "c");

        // The compressed log is BZip2 text, and splitting on a doubled newline gives one block per
        // run.
        string text = new StreamReader(new BZip2InputStream(new MemoryStream(RuleLog.GetCompressedBinaryLog()))).ReadToEnd();
        var runs = text.Split(new[] { Environment.NewLine + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

        Assert.Equal(2, runs.Length);
        var first = RuleLog.BinaryLogEntry.Parse(runs[0]);
        Assert.Equal(RuleLog.BinaryLogEntry.ActionType.Note, first.Action);
        // The tab in the parameter round-trips through Parse unchanged.
        Assert.Equal("a\tb", first.Parameter);
    }

    [Fact]
    public void ToggleWindowShowsPastRunsThenCloses()
    {
        RuleLog.ReinitializeInstance();
        // Creating a compiler is enough to record a Precompile entry, the single item the window
        // lists.
        Compiler(Rules);

        // The first toggle opens the log window, and the second closes it.
        RuleLog.ToggleWindow();
        var window = Application.OpenForms.OfType<LogWindow>().Single();
        Assert.Equal("Precompile", window.Log.Single().Type);

        RuleLog.ToggleWindow();
        Assert.Empty(Application.OpenForms.OfType<LogWindow>());
    }
}
