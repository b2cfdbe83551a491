/*
 * Carries one CodeCorrectValueListCollection and a list of such collections in a class marked
 * Serializable.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.CodeCorrect
{
    [Serializable]
    public class Input
    {
        /// <summary>
        /// Stays null until a caller assigns InputValueLists, so readers must check for null.
        /// </summary>
        private CodeCorrectValueListCollection _inputValueIndexer = null;
        public CodeCorrectValueListCollection InputValueLists
        {
            get { return _inputValueIndexer; }
            set { _inputValueIndexer = value; }
        }
        /// <summary>
        /// Starts as an empty list, but the Items setter can replace it with any value, including
        /// null.
        /// </summary>
        private List<CodeCorrectValueListCollection> _items = new List<CodeCorrectValueListCollection>();
        public List<CodeCorrectValueListCollection> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
