/*
 * Splits text from a TextReader into rows of string fields, one row per ReadNextRow call. Commas
 * separate fields, double quotes enclose fields that may hold commas and line breaks, and a
 * doubled quote inside quotes reads as one quote. ReadNextRow reads one character at a time and
 * passes commas, quotes, CR and LF to helper methods. These helpers share the field buffer and the
 * two quote flags with it, and move finished fields into the row list through AddCurrentField.
 * Enumerating the reader calls ReadNextRow while the underlying reader still has characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Norvavo.Data.Records
{
    public class CsvReader : IEnumerable<IList<string>>
    {
        private TextReader  _reader;
        private StringBuilder _buf;
        /// <summary>
        /// Set when a quote opens a field, and left set after the closing quote until a comma or
        /// the next row resets it; while set and unclosed, commas and line breaks go into the
        /// field.
        /// </summary>
        private bool        _openQuote;
        /// <summary>
        /// Marks that the quoted field was already added to the row, so the following comma or line
        /// end must not add it again.
        /// </summary>
        private bool        _closedQuote;

        public bool HasRow
        {
            get
            {
                return _reader.Peek() != -1;
            }
        }

        public CsvReader(TextReader reader)
        {
            _reader = reader;
            _buf    = new StringBuilder();
        }

        public IList<string> ReadNextRow()
        {
            _openQuote   = false;
            _closedQuote = false;

            var items = new List<string>();

            while (true)
            {
                int readInt = _reader.Read();

                if (readInt < 0)
                {
                    // An unquoted field is added at end of input even when empty, so input "a,"
                    // ending there yields ["a", ""].
                    if (!_openQuote) AddCurrentField(items);

                    // never found closing quote
                    // add the rest
                    // return the final time
                    return items;
                }

                var c = (char)readInt;

                if (c == ',')
                {
                    HandleComma(items, c);
                    continue;
                }

                // Hit a quote
                if (c == '\"')
                {
                    HandleQuote(items, c);
                    continue;
                }

                if (c == '\r')
                {
                    bool done = HandleCarriageReturn(items, c);

                    if (!done) continue;

                    // A line end with no fields yet, such as a blank line, does not end the row;
                    // reading goes on to the next line.
                    if (items.Count > 0) return items;

                    continue;
                }

                if (c == '\n')
                {
                    bool done = HandleNewLine(items, c);

                    if (!done) continue;

                    if (items.Count > 0) return items;

                    continue;
                }
                
                // Standard Character
                _buf.Append(c);
            }
        }

        private void HandleComma(IList<string> items, char c)
        {
            // end of quote, comma = new item
            if (_closedQuote)
            {
                _closedQuote = false;
                _openQuote   = false;
                return;
            }

            // End of text, we hit a comma
            // Add new field and continue
            if (!_openQuote)
            {
                AddCurrentField(items);
                return;
            }

            _buf.Append(c);
        }

        private void HandleQuote(IList<string> items, char c)
        {
            int peekInt = _reader.Peek();
            
            // Open up quote if its not
            if (!_openQuote)
            {
                // Any quote outside a quoted field opens one, keeping whatever the buffer already
                // holds before it.
                _openQuote =  true;
                return;
            }
            
            if (_openQuote && peekInt != -1
                && (char)peekInt == '\"')
            {
                // If we see a double quote, its okay and we can continue
                // and just read it as a single character
                _reader.Read();

                _buf.Append(c);
                return;
            }
            
            // We're closing the quote
            _closedQuote = true;
            // Quoted contents are kept untrimmed, while unquoted fields are trimmed by
            // AddCurrentField's default.
            AddCurrentField(items, autoTrim: false);
        }

        private bool HandleCarriageReturn(IList<string> items, char c)
        {
            if (_openQuote && !_closedQuote) _buf.Append(c);

            // HACK: Handle \r\n if we hit it
            if (_reader.Peek() == '\n')
            {
                if (_openQuote && !_closedQuote) _buf.Append('\n');

                // HACK
                _reader.Read();
            }

            // Outside an unclosed quote the line end finishes the row, adding the current field
            // unless nothing is on the line yet; "a," followed by a line end gives ["a", ""]
            // because one item already exists.
            if (!_openQuote || _closedQuote)
            {
                if (!_openQuote && !IsEmptyLine(items)) AddCurrentField(items);
                return true;
            }

            return false;
        }

        private bool HandleNewLine(IList<string> items, char c)
        {
            if (_openQuote && !_closedQuote) _buf.Append(c);

            if (!_openQuote || _closedQuote)
            {
                if (!_openQuote && !IsEmptyLine(items)) AddCurrentField(items);
                return true;
            }

            return false;
        }

        private bool IsEmptyLine(IList<string> items)
        {
            return (_buf.ToString().Trim().Length == 0
                   && items.Count == 0);
        }

        private void AddCurrentField(IList<string> items, bool autoTrim = true)
        {
            string current = _buf.ToString();
            if (autoTrim) current = current.Trim();
            
            items.Add(current);
            // Clears the buffer shared across calls so the next field starts empty.
            _buf.Length = 0;
        }

        public IEnumerator<IList<string>> GetEnumerator()
        {
            while(HasRow)
            {
                yield return ReadNextRow();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
