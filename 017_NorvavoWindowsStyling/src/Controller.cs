/*
 * Supplies application styling from one shared instance. Assigning a style version rebuilds a
 * table that maps named colors to fixed RGB values, and color lookups read that table.
 * TranslateValues rewrites [style:colors.Name] tokens in text into HTML color strings. Font
 * helpers build header and task fonts on the default typeface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Norvavo.Windows.Styling {
  public class Controller {
    /// <summary>
    /// The element part is matched lazily, so it stops at the first closing bracket, and the type
    /// must be exactly colors or settings.
    /// </summary>
    private const string PATTERN_TOKEN = @"\[style:(?<type>colors|settings)\.(?<element>.*?)\]";
    private const string COLORS_TOKEN = "colors";
    private const string SETTINGS_TOKEN = "settings";

    private static Controller _instance;

    private StyleVersion _styleVersion;
    /// <summary>
    /// The instance is created on first read, with no locking.
    /// </summary>
    public static Controller Instance {
      get {
        if (_instance == null) {
          _instance = new Controller();
        }
        return _instance;
      }
    }

    private Controller() {
      StyleVersion = StyleVersion.Style2019;
    }

    public StyleVersion StyleVersion {
      get {
        return _styleVersion;
      }
      // Every assignment replaces Definition with a new object, so changes made earlier through
      // Definition are discarded, and the same table is built whatever version is assigned.
      set {
        _styleVersion = value;
        Definition = new StyleDefinition() {
          ColorsDef = new List<KeyValuePair<Colors, Color>> {
            new KeyValuePair<Colors, Color>(Colors.HeaderPrimaryBackColor, Color.FromArgb(0, 72, 82)),
            new KeyValuePair<Colors, Color>(Colors.HeaderSecondaryBackColor, Color.FromArgb(238, 229, 222)),
            new KeyValuePair<Colors, Color>(Colors.HeaderSecondaryBorder, Color.FromArgb(195, 209, 213)),
            new KeyValuePair<Colors, Color>(Colors.TabInactiveFontColor, Color.Black),
            new KeyValuePair<Colors, Color>(Colors.HoverMenuAndNavbar, Color.FromArgb(177, 214, 243)),
            new KeyValuePair<Colors, Color>(Colors.PracticeHomeScreenBackground, Color.FromArgb(251, 249, 248)),
            new KeyValuePair<Colors, Color>(Colors.PracticeHomeClickableLink, Color.FromArgb(6, 120, 137)),
            new KeyValuePair<Colors, Color>(Colors.DefaultTaskBackground, Color.FromArgb(233, 239, 238)),
            new KeyValuePair<Colors, Color>(Colors.ButtonFill, Color.White),
            new KeyValuePair<Colors, Color>(Colors.ButtonText, Color.FromArgb(0, 72, 82)),
            new KeyValuePair<Colors, Color>(Colors.ButtonOutline, Color.FromArgb(179, 198, 196)),
            new KeyValuePair<Colors, Color>(Colors.ButtonFillHover, Color.FromArgb(233, 239, 238)),
            new KeyValuePair<Colors, Color>(Colors.ButtonTextHover, Color.FromArgb(0, 72, 82)),
            new KeyValuePair<Colors, Color>(Colors.ButtonOutlineHover, Color.FromArgb(179, 198, 196)),
            new KeyValuePair<Colors, Color>(Colors.ButtonFillDisabled, Color.FromArgb(237, 237, 237)),
            new KeyValuePair<Colors, Color>(Colors.ButtonTextDisabled, Color.FromArgb(200, 200, 200)),
            new KeyValuePair<Colors, Color>(Colors.WaitPopup1, Color.FromArgb(140, 178, 182)),
            new KeyValuePair<Colors, Color>(Colors.WaitPopup2, Color.FromArgb(0, 72, 82)),
            new KeyValuePair<Colors, Color>(Colors.TestColor, Color.FromArgb(02, 02, 02)),
          }
        };
      }
    }

    public StyleDefinition Definition { get; set; }

    public Color GetNamedColor(Colors color) {
      // Find returns a default pair when the key is absent, and that pair's Value is Color.Empty,
      // which the IsEmpty check turns into an exception.
      var output = Definition.ColorsDef.Find(c => c.Key == color);
      if (output.Value.IsEmpty) {
        throw new ArgumentOutOfRangeException("Color");
      }
      return output.Value;
    }

    public string GetNamedColorWeb(Colors color) {
      // Named colors such as Color.White come back as a name ("White"), while FromArgb colors come
      // back as hex, so 0, 72, 82 gives "#004852".
      return ColorTranslator.ToHtml(GetNamedColor(color));
    }

    public string TranslateValues(string input) {
      var matcher = new Regex(PATTERN_TOKEN, RegexOptions.Multiline);
      var next = 0;
      // Each search restarts at next on the rewritten string, so
      // "color:[style:colors.buttonText];" matches at 6, becomes "color:#004852;", and scanning
      // resumes at 13, past the inserted text.
      for (var m = matcher.Match(input); m.Success; m = matcher.Match(input, next)) {
        // With only named groups, .NET numbers them in order, so group 1 is type and group 2 is
        // element.
        var type = m.Groups[1].Value;
        var rawParam = m.Groups[2].Value;
        switch (type) {
          case COLORS_TOKEN:
            // Parsing ignores case, and an element that names no Colors member makes Enum.Parse
            // throw.
            var param = (Colors)Enum.Parse(typeof(Colors), rawParam, true);
            var replacement = GetNamedColorWeb(param);
            input = input.Remove(m.Index, m.Length).Insert(m.Index, replacement);
            next = m.Index + replacement.Length;
            break;
          case SETTINGS_TOKEN:
            // Settings tokens stay in the text unchanged, and scanning only skips past them.
            next = m.Index + m.Length;
            break;
          default:
            next = m.Index + m.Length;
            break;
        }
      }
      return input;
    }

    /// <summary>
    /// Each call returns a new Font that the caller must dispose; the header size is in pixels and
    /// the task size is in points.
    /// </summary>
    public Font GetHeaderFont() { return new Font(GetDefaultFontName(), 16F, FontStyle.Bold, GraphicsUnit.Pixel); }
    public Font GetTasksFont() { return new Font(GetDefaultFontName(), 8.25F, FontStyle.Regular, GraphicsUnit.Point); }
    public string GetDefaultFontName() { return "Segoe UI"; }
  }
}
