/*
 * Builds policy text in a StringBuilder, ending every piece with a newline and numbering rules
 * from 1.
 */
using System;
using System.Text;

namespace Norvavo.Superbill.Security
{
	public class TextAppender : IPolicyTextAppender
	{
		private StringBuilder _sb = new StringBuilder();
		private int _ruleNumber = 1;
		public String PolicyString 
		{
			get
			{
				return _sb.ToString();
			}
		}

		public void Clear()
		{
			_sb = new StringBuilder();
			_ruleNumber = 1;
		}

		public void AddText(String text)
		{
			_sb.Append(text);
			AddBlankLine();
		}

		public void AddBlankLine()
		{
			_sb.Append("\n");
		}

		public void AddRule(String text)
		{
			// Post-increment means that after Clear the first rule reads "1. ..." and the next "2.
			// ...".
			_sb.AppendFormat("{0}. {1}", _ruleNumber++, text);
			AddBlankLine();
		}
	}
}
