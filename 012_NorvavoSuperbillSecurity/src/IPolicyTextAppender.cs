/*
 * Builds the numbered, human-readable text of a password policy piece by piece.
 */
using System;

namespace Norvavo.Superbill.Security
{
	public interface IPolicyTextAppender
	{
		String PolicyString {get;}
		void Clear ();
        void AddText (String text);
        void AddBlankLine();
		void AddRule(String text);
	}
}
