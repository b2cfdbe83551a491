/*
 * Tests the record-level value types: CSV reading, splitting and joining personal names,
 * addresses, phone numbers and social security numbers, building a SQL select string, and mapping
 * a typed record onto DataSet columns. Each test builds a value from text or from parts and
 * compares the exact parsed or formatted result. The expected strings therefore pin down spacing,
 * casing and separators.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Norvavo.Data.Records;
using Norvavo.Data.Records.SqlClient;
using Xunit;

public class DataRecordsTests
{
    /// <summary>
    /// Rows are joined with "|" and fields with "/". Unquoted fields are trimmed, while quoted
    /// fields keep their spaces, commas and line breaks. Doubled quotes become one quote, and blank
    /// or whitespace-only lines are skipped.
    /// </summary>
    [Theory]
    [InlineData("a, b ,c\r\n1,,3\r\n", "a/b/c|1//3")]
    [InlineData("\"x, y\",\" z \"\n\"say \"\"hi\"\"\",2", "x, y/ z |say \"hi\"/2")]
    [InlineData("\"line1\r\nline2\",x\r\n\r\n  \r\nb", "line1\r\nline2/x|b")]
    public void CsvReaderReadsRows(string csv, string rows)
    {
        var read = new CsvReader(new StringReader(csv)).Select(r => string.Join("/", r));
        Assert.Equal(rows, string.Join("|", read));
    }

    /// <summary>
    /// Parts are compared in the order prefix, first, middle, last, suffix, degree. "Dr." counts as
    /// a prefix, and the text after the comma becomes the degree unless it is a suffix such as
    /// "Jr". With no suffix or degree, all middle words are kept together as the middle name.
    /// </summary>
    [Theory]
    [InlineData("Dr. John Q Public Jr, MD", "Dr.|John|Q|Public|Jr|MD")]
    [InlineData("John Smith, Jr", "|John||Smith|Jr|")]
    [InlineData("Mary Ann Lee Smith", "|Mary|Ann Lee|Smith||")]
    public void FullNameParsesParts(string text, string parts)
    {
        var n = new FullName { Value = text };
        Assert.Equal(parts, string.Join("|", n.Prefix, n.FirstName, n.MiddleName, n.LastName, n.Suffix, n.Degree));
    }

    [Fact]
    public void FullNameJoinsParts()
    {
        // Joining skips empty parts, so no double space is left where the middle name was. The
        // degree follows a comma.
        Assert.Equal("John Smith", new FullName("John", "", "Smith").Value);
        Assert.Equal("Dr. Ann Lee III, MD", new FullName("Dr.", "Ann", "", "Lee", "III", "MD").ToString());
    }

    /// <summary>
    /// A "City, ST zip" line, or a separate "ST zip" line after the city, both split into city,
    /// state and zip. A lowercase state is upper-cased, and a line after the zip line is taken as
    /// the country.
    /// </summary>
    [Theory]
    [InlineData("12 Main St|Apt 4|Springfield, IL 62701-1234|USA", "12 Main St|Apt 4|Springfield|IL|62701-1234|USA")]
    [InlineData("12 Main St|Springfield, il 62701", "12 Main St||Springfield|IL|62701|")]
    [InlineData("12 Main St|Suite 9|Springfield|IL 62701", "12 Main St|Suite 9|Springfield|IL|62701|")]
    public void AddressParsesLines(string lines, string parts)
    {
        var a = new Address(lines.Split('|'));
        Assert.Equal(parts, string.Join("|", a.AddressLine1, a.AddressLine2, a.City, a.State, a.ZipCode, a.Country));
    }

    [Fact]
    public void AddressFormatsLines()
    {
        // The colon becomes a period and the asterisk a space. The empty second line is dropped,
        // and the default country is spelled out in the multi-line form but left out of the short
        // one.
        var a = new Address("12: Main*St", "", "Springfield", "IL", "62701");
        Assert.Equal("12. Main St\r\nSpringfield, IL 62701\r\nUnited States of America", a.ToString());
        Assert.Equal("12. Main St, Springfield, IL 62701", a.ToShortString());
    }

    [Theory]
    [InlineData("555.123.4567", "ext 12", "(555) 123-4567 x 12")]
    [InlineData("55512", "", "(555) 12")]
    public void PhoneNumberDisplaysDigits(string number, string ext, string shown)
    {
        Assert.Equal(shown, new PhoneNumber(number, ext).DisplayPhoneNumber);
    }

    [Theory]
    [InlineData("123 45 6789", "123-45-6789")]
    [InlineData("123-45-6789-012", "123-45-6789")]
    [InlineData("12345", "123-45")]
    public void SsnFormatsDigits(string text, string shown)
    {
        Assert.Equal(shown, new SSN(text).FormattedSSN);
    }

    [Fact]
    public void SqlStringBuildsSelect()
    {
        // The expected text pins the builder's exact spacing. Joins follow the FROM table, and
        // string criteria become quoted LIKE patterns with single quotes doubled. An int criterion
        // of 0 is ignored, and the OR fields are grouped in parentheses that share one LIKE value.
        var sql = new SqlString("Patient p");
        sql.AddJoinExpression("LEFT", "PatientCase c", "c.PatientID = p.PatientID");
        sql.AddStringSqlCriteria("O'Brien", "p.LastName");
        sql.AddIntSqlCriteria(0, "p.PracticeID");
        sql.AddIntSqlCriteria(5, "p.PracticeID");
        sql.AddOrField("p.FirstName");
        sql.AddOrField("p.City");
        sql.AddOrLikeSqlCriteria("Jo");
        sql.OrderByExpression = "p.LastName";

        Assert.Equal("SELECT * FROM Patient p  LEFT JOIN PatientCase c ON c.PatientID = p.PatientID  WHERE p.LastName LIKE '%O''Brien%' AND p.PracticeID = 5"
            + " AND ( p.FirstName  LIKE '%Jo%'  OR p.City  LIKE '%Jo%'  )  ORDER BY p.LastName", sql.BuildSqlSelectCommand());
    }

    /// <summary>
    /// A record over the Patient table of a DataSet. Its Address property reads and writes six
    /// named columns through the base-class helpers.
    /// </summary>
    class PatientRecord : RecordInfo
    {
        public PatientRecord(DataSet ds) : base(ds, "Patient", 0) { }
        public Address Address
        {
            get { return GetAddress("Line1", "Line2", "City", "State", "Zip", "Country"); }
            set { SetAddress(value, "Line1", "Line2", "City", "State", "Zip", "Country"); }
        }
    }

    [Fact]
    public void RecordMapsAddressToColumns()
    {
        var ds = new DataSet();
        var t = ds.Tables.Add("Patient");
        foreach (var c in new[] { "Line1", "Line2", "City", "State", "Zip", "Country" }) t.Columns.Add(c);
        t.Rows.Add(t.NewRow());
        var rec = new PatientRecord(ds);

        // This six-argument constructor takes the country before the zip, unlike the five-argument
        // form in the test above. Storing the address writes the state upper-cased.
        rec.Address = new Address("1 Elm", "", "Dover", "de", "USA", "19901");

        Assert.Equal("DE", t.Rows[0]["State"]);
        Assert.Equal("19901", t.Rows[0]["Zip"]);
        // Reading back rebuilds the address from the columns, and a stored country other than the
        // default is printed as it is.
        Assert.Equal("1 Elm\r\nDover, DE 19901\r\nUSA", rec.Address.ToString());
    }

    [Theory]
    [InlineData("x", "x")]
    [InlineData(5, "none")]
    [InlineData(null, "none")]
    public void RecordReadsTypedValueOrDefault(object value, string read)
    {
        var ds = new DataSet();
        var t = ds.Tables.Add("Patient");
        // The column is typed object so that a non-string value can be stored. GetStringValue
        // returns the fallback both for DBNull and for a value of another type, as the 5 case
        // shows.
        t.Columns.Add("V", typeof(object));
        t.Rows.Add(value ?? DBNull.Value);
        Assert.Equal(read, new PatientRecord(ds).GetStringValue("V", "none"));
    }
}
